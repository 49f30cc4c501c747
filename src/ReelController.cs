/*
 * Drives reels that share one sprite strip. Each reel starts at a random offset, fetches sprites
 * by index modulo the strip length and reports its final index when done. Once every reel has
 * reported, the slot machine is told. Results collect in completion order until
 * ResetReelController clears them.
 */
using UnityEngine;
using System.Collections.Generic;

public enum ReelType
{
    Ore, Numbers
}

public class ReelController : MonoBehaviour
{
    public Scr_SlotMachine m_slotMachine;
    public Reel[] m_reels;
    public Sprite[] m_sprites;
    public ReelType m_reelType;

    int m_completedReels;
    Scr_SlotMachineAudio m_slotMachineAudio;
    int m_requestSpriteCount;
    List<int> m_reelResults = new List<int>();

    public void StartReels()
    {
        // The audio component is fetched here, so StartReels must run before any reel requests a
        // sprite or completes.
        m_slotMachineAudio = m_slotMachine.GetComponent<Scr_SlotMachineAudio>();
        for (int i = 0; i < m_reels.Length; ++i)
        {
            
            Reel reel = m_reels[i];
            reel.m_startIndex = UnityEngine.Random.Range(0, m_sprites.Length);
            reel.ReelStart();
        }
    }

    public void OnReelCompleted(Reel completedReel)
    {
        m_reelResults.Add(completedReel.GetCompletedIndex() % m_sprites.Length);
        m_slotMachineAudio.PlayReelStopSound();
        if (++m_completedReels >= m_reels.Length)
        {
            m_slotMachine.OnReelControllerComplete();
        }
    }

    public List<int> GetReelResults()
    {
        return m_reelResults;
    }

    public Sprite RequestSprite(int index)
    {
        // The reel sound plays on every other sprite request.
        if(m_requestSpriteCount++ % 2 == 0)
        {
            m_slotMachineAudio.PlayReelSound();
        }
        return m_sprites[index % m_sprites.Length];
    }

    public void ResetReelController()
    {
        m_reelResults.Clear();
        m_completedReels = 0;
        m_requestSpriteCount = 0;

        foreach(Reel r in m_reels)
        {
            r.ResetReel();
        }
    }
}
