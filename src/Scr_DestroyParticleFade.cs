/*
 * A pooled debris particle. Play records the start time and runs a fixed-step coroutine that moves
 * it by its velocity, spins it, and lowers its material alpha linearly from 1 to 0 over
 * m_fadeOutTime seconds; at zero it deactivates and returns itself to the pool. The emitter sets
 * Alpha, Velocity, mesh and material before Play, and the pool keeps PoolIndex up to date.
 */
using UnityEngine;
using System.Collections;

public class Scr_DestroyParticleFade : MonoBehaviour {

    public float m_speed = 1.0f;
    public float m_fadeOutTime = 0.5f;
    private Scr_EnviromentDestoryParticlePool m_pool;
    private int m_poolIndex;
    private Vector3 m_velocity;
    private float m_currentAlpha = 1.0f;
    private MeshFilter m_meshfliter;
    private MeshRenderer m_meshRenderer;
    private float m_alphaStep;
    private float m_aliveStartTime;

    public int PoolIndex
    {
        get { return m_poolIndex; }
        set { m_poolIndex = value; }
    }

    public float Alpha
    {
        // Must be reset to 1 before Play, since a finished particle's alpha is left at or below
        // zero and the loop would end at once.
        set { m_currentAlpha = value; }
    }

    public Vector3 Velocity
    {
        set { m_velocity = value; }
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
        // Computed once in Awake, so later changes to m_fadeOutTime have no effect; the default
        // 0.5 gives 2 per second.
        m_alphaStep = 1.0f / m_fadeOutTime;
        m_pool = GameObject.Find("EnviromentDestoryParticlePool").GetComponent<Scr_EnviromentDestoryParticlePool>();
        m_meshfliter = gameObject.GetComponent<MeshFilter>();
        m_meshRenderer = gameObject.GetComponent<MeshRenderer>();
        m_poolIndex = 0;
        m_velocity = new Vector3();
    }

    public void Play()
    {
        m_aliveStartTime = Time.time;
        StartCoroutine(ParticleUpdate());
    }

    IEnumerator ParticleUpdate()
    {
        // Alpha comes from elapsed time, e.g. 0.25 s after Play with a step of 2 gives 0.5; the
        // loop ends once alpha is at or below Epsilon, so the last pass can write a slightly
        // negative alpha.
        while (m_currentAlpha > Mathf.Epsilon)
        {
            m_currentAlpha = 1.0f - (Time.time - m_aliveStartTime) * m_alphaStep;
            Vector3 newPos = transform.position + m_velocity * m_speed * Time.fixedDeltaTime;

            transform.position = newPos;
            m_meshRenderer.material.color = new Color(m_meshRenderer.material.color.r, m_meshRenderer.material.color.g, m_meshRenderer.material.color.b, m_currentAlpha);
            transform.Rotate(50 * m_speed * Time.fixedDeltaTime, 0, 50 * m_speed * Time.fixedDeltaTime);

            yield return new WaitForFixedUpdate();
        }

        // The particle is hidden before it goes back to the pool, so a particle handed out again
        // starts inactive until the emitter activates it.
        gameObject.SetActive(false);
        m_pool.DeallocateParticle(this);
    }
}
