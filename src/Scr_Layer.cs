/*
 * Counts a layer's child blocks down as they are destroyed and reports the layer when none are
 * left; OnEnable reactivates every child and resets the count.
 */
using UnityEngine;
using UnityEngine.Events;
using System;

[Serializable]
public class LayerEvent : UnityEvent<Scr_Layer>
{

}

public class Scr_Layer : MonoBehaviour
{
    public LayerEvent OnLayerDestory;

    int m_activeBlocks;

    public int ActiveBlocks
    {
        get { return m_activeBlocks; }
    }

    void OnEnable()
    {
        m_activeBlocks = transform.childCount;
        for(int i = 0; i < m_activeBlocks; ++i)
        {
            transform.GetChild(i).gameObject.SetActive(true);
        }
    }

    public void OnBlockDestroy(Scr_Block block, int gatherAmount)
    {
        // With three child blocks, the third call disables the layer and then invokes
        // OnLayerDestory.
        if(--m_activeBlocks <= 0)
        {
            gameObject.SetActive(false);
            OnLayerDestory.Invoke(this);
        }
    }
}
