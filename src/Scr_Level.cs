/*
 * Treats a level as a set of child layers: enabling it reactivates every layer and raises
 * OnLevelStart, and each OnLayerDestroyed call counts one layer off until the last completes the
 * level.
 */
using UnityEngine;
using UnityEngine.Events;
using System;

[Serializable]
public class Src_LevelEvent : UnityEvent<Scr_Level>
{

}

public class Scr_Level : MonoBehaviour
{
    public Src_LevelEvent OnLevelStart;
    public Src_LevelEvent OnLevelComplete;

    int m_activeLayers;

    void OnEnable()
    {
        m_activeLayers = transform.childCount;
        for(int i = 0; i < m_activeLayers; ++i)
        {
            transform.GetChild(i).gameObject.SetActive(true);
        }

        OnLevelStart.Invoke(this);
    }

    public void OnLayerDestroyed(Scr_Layer layer)
    {
        if(--m_activeLayers <= 0)
        {
            // Any children still active are switched off and the level itself disabled before
            // OnLevelComplete fires, so a listener can enable the next level.
            for(int i = 0; i < transform.childCount; ++i)
            {
                if(transform.GetChild(i).gameObject.activeInHierarchy)
                {
                    transform.GetChild(i).gameObject.SetActive(false);
                }
            }

            gameObject.SetActive(false);
            OnLevelComplete.Invoke(this);
        }    
    }
}
