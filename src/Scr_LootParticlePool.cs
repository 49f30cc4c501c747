/*
 * Preallocates m_poolSize particle instances cloned from a resource template and hands them out in
 * list order. List positions below m_activePoolObjects are in use, and the allocate and deallocate
 * steps keep each particle's PoolIndex equal to its list position.
 */
using System.Collections.Generic;
using UnityEngine;

public class Scr_LootParticlePool : MonoBehaviour
{
    public int m_poolSize;

    int m_activePoolObjects;
    List<Scr_LootParticleGather> m_pool;

    void Awake()
    {
        m_pool = new List<Scr_LootParticleGather>(m_poolSize);
        
        // The loaded prefab is instantiated once as a template, cloned m_poolSize times, and then
        // destroyed.
        GameObject debugPrefab = (GameObject)Instantiate(Resources.Load("LootParticles/DebugParticleCube"), new Vector3(), new Quaternion());

        for(int i = 0; i < m_poolSize; ++i)
        {
            GameObject instance = (GameObject)Instantiate(debugPrefab, new Vector3(), new Quaternion());
            instance.SetActive(false);

            var component = instance.GetComponent<Scr_LootParticleGather>();
            component.PoolIndex = i;

            m_pool.Add(component);
        }

        Destroy(debugPrefab);
        m_activePoolObjects = 0;
    }

    public Scr_LootParticleGather AllocateParticle()
    {
        if(m_activePoolObjects + 1 > m_poolSize)
        {
            return null;
        }

        ++m_activePoolObjects;
        return m_pool[m_activePoolObjects - 1];
    }

    /// <summary>
    /// Swaps the returned particle with the last in-use one, updates both PoolIndex values, then
    /// shrinks the in-use range, so the next allocation can just take the next index.
    /// </summary>
    public void DeallocateParticle(Scr_LootParticleGather particle)
    {
        int indexToMoveToBack = particle.PoolIndex;
        int indexToMoveInPlace = m_activePoolObjects - 1;

        Scr_LootParticleGather tempParticle = null;
        tempParticle = m_pool[indexToMoveInPlace];
        tempParticle.PoolIndex = indexToMoveToBack;

        particle.PoolIndex = indexToMoveInPlace;

        m_pool[indexToMoveInPlace] = particle;
        m_pool[indexToMoveToBack] = tempParticle;

        --m_activePoolObjects;
    }
}
