/*
 * Sprays pooled loot particles from this object's position toward the on-screen ore tab; each
 * particle borrows this object's mesh and material.
 */
using UnityEngine;

public class Scr_LootEmitter : MonoBehaviour
{
    Scr_LootParticlePool m_pool;
    Vector3 m_target;

    MeshFilter m_meshfliter;
    MeshRenderer m_meshRenderer;


    /// <summary>
    /// The target is computed once: the ore tab's RectTransform position, taken as a screen point
    /// and converted to world space through the main camera.
    /// </summary>
    void Awake()
    {
        m_pool = GameObject.Find("LootParticlePool").GetComponent<Scr_LootParticlePool>();
        m_target = Camera.main.ScreenToWorldPoint(GameObject.Find("OreTab").gameObject.GetComponent<RectTransform>().position);

        m_meshfliter = gameObject.GetComponent<MeshFilter>();
        m_meshRenderer = gameObject.GetComponent<MeshRenderer>();
    }

    public void Explode(Scr_Block block, int amount)
    {
        Vector3 velocity = new Vector3();

        for(int i = 0; i < amount; ++i)
        {
            // Random direction on the upper hemisphere. The polar angle goes from straight up
            // (0) to horizontal (π/2), so the unit vector always has y >= 0.
            float azimuthalAngle = Random.Range(0.0f, 2.0f * Mathf.PI);
            float polarAngle = Random.Range(0.0f, 0.5f * Mathf.PI);

            velocity.x = Mathf.Sin(polarAngle) * Mathf.Cos(azimuthalAngle);
            velocity.y = Mathf.Cos(polarAngle);
            velocity.z = Mathf.Sin(polarAngle) * Mathf.Sin(azimuthalAngle);

            // Emission stops as soon as the pool runs out, so fewer than amount particles may
            // appear.
            var particle = m_pool.AllocateParticle();

            if(particle == null)
            {
                return;
            }
            particle.Meshfliter.sharedMesh = m_meshfliter.sharedMesh;
            particle.MeshRenderer.material = m_meshRenderer.material;
            particle.m_particleMass = 2.0f;
            particle.m_speed = 80.0f;

            GameObject particleObject = particle.gameObject;
            particleObject.SetActive(true);
            particleObject.transform.position = gameObject.transform.position;
            // Vector3 is a struct, so each particle receives its own copy even though the loop
            // reuses the variable.
            particle.Velocity = velocity;
            particle.TargetPosition = m_target;
            particle.Play();
        }
    }
}
