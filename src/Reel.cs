/*
 * Tracks one reel's speed and sprite sequence. Each icon wrap asks NextSprite for a sprite, and
 * after enough wraps this lowers the speed by a fixed step. Once the speed is 100 or less, it
 * reports completion, stops both icons and lights the reel.
 */
using UnityEngine;
using UnityEngine.UI;

public class Reel : MonoBehaviour
{
    public ReelController m_reelCon;
    public float m_reelSpeed;
    public IconMove m_icon1;
    public IconMove m_icon2;
    public int m_startIndex;
    public int m_rotations;
    public float reelTime;
    public GameObject m_light;

    float m_startReelSpeed;
    int m_currentIndex;
    int m_currentRotation;
    float m_rotationInc;

    void Awake()
    {
        m_startReelSpeed = m_reelSpeed;
    }

    public void ReelStart()
    {
        // Speed drops by m_reelSpeed / m_rotations per wrap; a speed of 1000 with 10 rotations
        // drops 100 per wrap.
        m_rotationInc = m_reelSpeed / m_rotations;
        m_icon1.MoveStart();
        m_icon2.MoveStart();
    }

    public Sprite NextSprite()
    {

        if(m_currentRotation++ > m_rotations * reelTime)
        {
            m_reelSpeed -= m_rotationInc;

        }

        if(m_reelSpeed <= 100)
        {
            m_reelCon.OnReelCompleted(this);
            m_icon1.Stop();
            m_icon2.Stop();
            m_reelSpeed = 0;

            if(m_light != null)
            {
                m_light.SetActive(true);
            }
        }


        return m_reelCon.RequestSprite(m_currentIndex++ + m_startIndex);
    }

    public int GetCompletedIndex()
    {
        // Index of the last sprite handed out, since NextSprite post-increments m_currentIndex.
        return m_currentIndex - 1 + m_startIndex;
    }

    public void ResetReel()
    {
        if(m_light)
        {
            m_light.SetActive(false);
        }
        m_reelSpeed = m_startReelSpeed;
        m_currentIndex = 0;
        m_currentRotation = 0;
        m_icon1.ResetIcon();
        m_icon2.ResetIcon();
    }

}
