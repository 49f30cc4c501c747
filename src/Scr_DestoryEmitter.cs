/*
 * Bursts pooled cube particles out of this object when a block is destroyed. For each of the
 * gather amount plus m_spawnAmount, it takes a particle from the shared pool, copies this object's
 * mesh and material, tints it with the block's particle colour, scales it, places it here and
 * starts it moving in a random direction.
 */
using UnityEngine;

public class Scr_DestoryEmitter : MonoBehaviour {

    public int m_spawnAmount;
    public Vector3 m_scaleAmount = Vector3.one;
    private Scr_EnviromentDestoryParticlePool m_pool;
    private MeshFilter m_meshfliter;
    private MeshRenderer m_meshRenderer;

    void Awake()
    {
        m_pool = GameObject.Find("EnviromentDestoryParticlePool").GetComponent<Scr_EnviromentDestoryParticlePool>();
        m_meshfliter = gameObject.GetComponent<MeshFilter>();
        m_meshRenderer = gameObject.GetComponent<MeshRenderer>();
    }

    /// <summary>
    /// The signature matches the block destroyed event, so it can be wired to that event directly.
    /// </summary>
    public void Explode (Scr_Block block, int amount) {

        // calculate rand dirs
        Vector3 tempDir = new Vector3();
        for (int i = 0; i < amount + m_spawnAmount; ++i)
        {
            // algorthim for creating evenly distributed random direction
            float t = Random.Range(0.0f, 2 * Mathf.PI);
            // t is the angle around the y axis and u the angle from it; because
            // sin²u(cos²t+sin²t)+cos²u = 1, the direction always has unit length.
            float u = Random.Range(0.0f, -Mathf.PI);

            tempDir.x = Mathf.Sin(u) * Mathf.Cos(t);
            tempDir.y = Mathf.Cos(u);
            tempDir.z = Mathf.Sin(u) * Mathf.Sin(t);

            // get the particle
            Scr_DestroyParticleFade particle = m_pool.AllocateParticle();

            // if no particles left you shouldn't be calling
            if (particle == null)
            {
                // Returning ends the whole burst, so once the pool is empty the rest of the loop
                // spawns nothing.
                return;
            }

            // reset the parameters and mesh fliter 
            particle.Alpha = 1.0f;
            particle.Meshfliter.sharedMesh = m_meshfliter.sharedMesh;
            particle.MeshRenderer.material = m_meshRenderer.material;
            particle.MeshRenderer.material.SetColor("_Color", block.m_particleColor);
            particle.MeshRenderer.material.SetColor("_EmissionColor", Color.black);
            particle.transform.localScale = Vector3.one;

            // invert the current particle and determine how much to scale down by
            Matrix4x4 inv = Matrix4x4.Inverse(Matrix4x4.TRS(Vector3.zero, transform.rotation, Vector3.one));
            Matrix4x4 res = transform.localToWorldMatrix * inv;
            particle.transform.localScale *= res.m00 * m_scaleAmount.x;
            // Refreshes global illumination data for the changed material.
            DynamicGI.UpdateMaterials(particle.MeshRenderer);

            GameObject obj = particle.gameObject;
            obj.SetActive(true);

            obj.transform.position = gameObject.transform.position;
            particle.Velocity = tempDir;

            // play the particle update
            particle.Play();
        }

    }
}
