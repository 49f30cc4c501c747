/*
 * Prebuilds a fixed number of inactive particles from a Resources prefab and hands them out with
 * no further instantiation. The list is split into an active prefix of length m_activePoolObjects
 * and a free tail, and each particle's PoolIndex holds its slot, so a release can swap it with the
 * last active entry in constant time.
 */
using UnityEngine;
using System.Collections.Generic;

public class Scr_EnviromentDestoryParticlePool : MonoBehaviour {

    public int m_poolSize;
    private int m_activePoolObjects;
    private List<Scr_DestroyParticleFade> m_pool;

    void Awake()
    {
        m_pool = new List<Scr_DestroyParticleFade>(m_poolSize);

        // The template is instantiated once, cloned for each slot, then destroyed.
        GameObject obj = (GameObject)GameObject.Instantiate(Resources.Load("DestoryParticles/DestoryParticleCube"), new Vector3(), new Quaternion());

        for (int i = 0; i < m_poolSize; ++i)
        {
            GameObject particle = (GameObject)GameObject.Instantiate(obj, new Vector3(), new Quaternion());
            particle.SetActive(false);
            Scr_DestroyParticleFade fadeParticle = particle.GetComponent<Scr_DestroyParticleFade>();
            fadeParticle.PoolIndex = i;
            m_pool.Add(fadeParticle);
        }

        // destory template object
        GameObject.Destroy(obj);

        m_activePoolObjects = 0;
    }

    /// <summary>
    /// Returns null when every slot is in use; otherwise it returns the first free slot, which
    /// becomes the last active one.
    /// </summary>
    public Scr_DestroyParticleFade AllocateParticle()
    {
        if ((m_activePoolObjects + 1) > m_poolSize)
        {
            return null;
        }

        ++m_activePoolObjects;
        return m_pool[m_activePoolObjects - 1];
    }

    public void DeallocateParticle(Scr_DestroyParticleFade particle)
    {
        int index = particle.PoolIndex;
        int activeIndex = m_activePoolObjects - 1;
        Scr_DestroyParticleFade activeParticle = null;

        // For example, with 3 active in slots 0 to 2, releasing the particle in slot 0 moves slot
        // 2's particle to slot 0 and the released one to slot 2, and the count drops to 2, so slot
        // 2 becomes free.
        activeParticle = m_pool[activeIndex];

        // swap in neferous way
        activeParticle.PoolIndex = index;
        particle.PoolIndex = activeIndex;

        m_pool[activeIndex] = particle;
        m_pool[index] = activeParticle;
        --m_activePoolObjects;
    }
}
