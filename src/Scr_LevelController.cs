/*
 * Chooses which child level is active: levels run in child order by m_count at first, then are
 * drawn at random from the last 35 children.
 */
using UnityEngine;
using UnityEngine.UI;

public class Scr_LevelController : MonoBehaviour
{
    private Transform m_worldTransform;

    int m_count;
    int m_noLevels;
    
    public int Level
    {
        get { return m_count; }
        set { m_count = value; }
    }

    /// <summary>
    /// Reads the child count, so it must run before any OnLevelComplete; setting Level first starts
    /// at child Level modulo the count.
    /// </summary>
    public void StartGame()
    {
        m_noLevels = transform.childCount;
        ChangeLevel(m_count % m_noLevels);
    }

    /// <summary>
    /// With 100 children, completions up to a count of 65 play child count % 100 in order; after
    /// that a random child from 65 to 99 is chosen, and when the count is a multiple of 150 it is
    /// also set back to 68.
    /// </summary>
    public void OnLevelComplete(Scr_Level level)
    {
        ++m_count;
        level.gameObject.SetActive(false);

        if(m_count < m_noLevels - 34)
        {
            ChangeLevel(m_count % m_noLevels);
        }
        else if(m_count % 150 == 0)
        {
            ChangeLevel(Random.Range(m_noLevels - 35, m_noLevels));
            m_count = m_noLevels - 32;
        }
        else
        {
            ChangeLevel(Random.Range(m_noLevels - 35, m_noLevels));
        }
    }

    void ChangeLevel(int level)
    {
        var newLevel = transform.GetChild(level);
        newLevel.position = transform.position;
        newLevel.gameObject.SetActive(true);
    }
}
