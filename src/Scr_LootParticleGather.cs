/*
 * Moves one pooled loot particle toward its target by steering, one step per fixed update, then
 * disables it and returns it to Scr_LootParticlePool. Play starts the movement after the emitter
 * has set the mesh, velocity and target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Scr_LootParticleGather : MonoBehaviour
{
    public float m_speed = 1.0f;
    public float m_particleMass = 1.0f;

    Scr_LootParticlePool m_pool;

    int m_poolIndex;

    Vector3 m_velocity;
    Vector3 m_targetPosition;

    MeshFilter m_meshfliter;
    MeshRenderer m_meshRenderer;

    public int PoolIndex
    {
        get { return m_poolIndex; }
        set { m_poolIndex = value; }
    }

    public Vector3 Velocity
    {
        set { m_velocity = value; }
    }

    public Vector3 TargetPosition
    {
        set { m_targetPosition = value; }
    }

    public MeshFilter Meshfliter
    {
        get { return m_meshfliter; }
        set { m_meshfliter = value; }
    }

    public MeshRenderer MeshRenderer
    {
        get { return m_meshRenderer; }
        set { m_meshRenderer = value; }
    }

    void Awake()
    {
        m_pool = GameObject.Find("LootParticlePool").GetComponent<Scr_LootParticlePool>(); 
        
        m_meshfliter = gameObject.GetComponent<MeshFilter>();
        m_meshRenderer = gameObject.GetComponent<MeshRenderer>();
        
        m_poolIndex = 0;
        m_velocity = new Vector3();
        m_targetPosition = new Vector3();
    }

    public void Play()
    {
        StartCoroutine(ParticleUpdate());
    }

    IEnumerator ParticleUpdate()
    {
        // The loop ends when the particle is within one step length, speed × fixedDeltaTime, of
        // the target; with speed 80 and fixedDeltaTime 0.02, that is 1.6 units.
        while((m_targetPosition - transform.position).sqrMagnitude > (m_speed * Time.fixedDeltaTime) * (m_speed * Time.fixedDeltaTime))
        {
            var desiredVelocity = (m_targetPosition - transform.position).normalized;
            var steering = desiredVelocity - m_velocity;
            // With mass 2 this equals (velocity + desired direction) / 2 scaled by the step
            // length; a larger mass gives a smaller steering share per step, so the particle turns
            // more slowly.
            m_velocity = (m_velocity + steering / m_particleMass) * (m_speed * Time.fixedDeltaTime);
            transform.position += m_velocity;

            transform.Rotate(m_speed * Time.fixedDeltaTime, 0, m_speed * Time.fixedDeltaTime);

            yield return new WaitForFixedUpdate();
        }

        gameObject.SetActive(false);
        m_pool.DeallocateParticle(this);    
    }
}
