using UnityEngine;
using System;

[Serializable]
public class BlockHitEvent : UnityEngine.Events.UnityEvent<Scr_Block> { }
[Serializable]
public class BlockDestoryEvent : UnityEngine.Events.UnityEvent<Scr_Block, int> { }

/// <summary>
/// Breakable block: takes hits, swaps decal textures as damage builds, and when hit points reach
/// zero deactivates itself and raises m_blockDestoryedEvent.
/// </summary>
public class Scr_Block : MonoBehaviour {
    // event for destroy and hit event
    public BlockHitEvent m_blockHitEvent;
    public BlockDestoryEvent m_blockDestoryedEvent;
    // how many hit points the block has
    public int m_startingHitPoints;
    public BlockType m_blockType;
    public BlockLoot m_blockLoot;
    public Color m_particleColor;
    // decal texture array
    public Texture[] m_decals;

    // current hit points
    private int m_currentHitPoints;
    // current renderer
    private MeshRenderer m_renderer;
    // start postion
    private Vector3 m_position;
    // current default detailTexture
    private Texture m_defaultDetailAlbedo;
    // current decal in array index
    private int m_decalIndex;

    public bool m_disableAndMove = true;

    /// <summary>
    /// Shared by every block; only the first block to wake looks it up.
    /// </summary>
    static Scr_GooglePlayService m_googlePlayServices = null;

    public BlockType BlockType
    {
        get { return m_blockType; }
        set { m_blockType = value; }
    }

    public BlockLoot BlockLoot
    {
        get { return m_blockLoot; }
        set { m_blockLoot = value; }
    }

    void Awake()
    {
        // Start position is kept so a destroyed block can be moved back and reused.
        m_position = transform.position;
        m_currentHitPoints = m_startingHitPoints;
        m_renderer = gameObject.GetComponent<MeshRenderer>();
        m_defaultDetailAlbedo = m_renderer.material.GetTexture("_DetailAlbedoMap");
        if (m_googlePlayServices == null)
        {
            m_googlePlayServices = GameObject.Find("GooglePlayService").GetComponent<Scr_GooglePlayService>();
        }
    }

    /// <summary>
    /// Re-enabling a block restores full hit points and restarts the decal sequence.
    /// </summary>
    void OnEnable()
    {
        m_currentHitPoints = m_startingHitPoints;
        m_decalIndex = 0;
    }

    public void Hit(int amount, int gatherAmount)
    {
        m_currentHitPoints -= amount;

        if (m_currentHitPoints > 0)
        {
            // if current block has decals and block hit point has being damage enough
            int hitPointsTaken = m_startingHitPoints - m_currentHitPoints;
            // Example: start 100, 2 decals, index 1, current 40: taken 60 / 2 = 30, below 100 / 2
            // = 50, so no new decal.
            hitPointsTaken /= (m_decalIndex + 1); // so it will only apply new decals after enough damage
            // The index check comes first, so an empty decal array never reaches the division by
            // its length. The second clause is true on the first hit from full health, so that hit
            // always shows decal 0.
            if (m_decalIndex < m_decals.Length && (hitPointsTaken >= m_startingHitPoints / m_decals.Length
                || m_currentHitPoints == (m_startingHitPoints - amount)))
            {
                m_renderer.material.SetTexture("_DetailAlbedoMap", m_decals[m_decalIndex]);
                ++m_decalIndex;
            }

            m_blockHitEvent.Invoke(this);
        }
        else
        {
            // if distoryed, reset all values and send event call
            m_renderer.material.SetTexture("_DetailAlbedoMap", m_defaultDetailAlbedo);
            // Deactivated before the event fires, so listeners see the block already inactive.
            gameObject.SetActive(false);
            m_blockDestoryedEvent.Invoke(this, gatherAmount);
            // Moving back to the start and reporting the achievement happen only when
            // m_disableAndMove is set.
            if (m_disableAndMove)
            {
                transform.position = m_position;
                m_googlePlayServices.BlockAchievement(this, gatherAmount);
            }
        }
    }

    /// <summary>
    /// Resets hit points only; the decal index and texture are left as they are.
    /// </summary>
    public void ResetHitPoints()
    {
        m_currentHitPoints = m_startingHitPoints;
    }

}
