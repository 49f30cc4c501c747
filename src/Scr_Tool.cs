using UnityEngine;

[System.Serializable]
public class ToolEvent : UnityEngine.Events.UnityEvent<Scr_Tool>
{

}

[System.Serializable]
public class Scr_Tool : MonoBehaviour
{
    #region public variables
    public int m_tapDurability;                                 // durability (in taps) of the tool
    public bool m_isInvincible;                                 // if this tool is invicible
    public bool m_isFist;                                       // if this tool is the fist

    public int m_tapPower;                                      // tap power of the tool (per tap)
    public int m_gatherAmount;                                  // Amount of loot gathered per tap
    public ToolType m_toolType;                                 // the type of this tool if Axe, Pickaxe or Spade, if none another type should be used
    public int m_toolID;                                        // id of the tool
    public ToolEvent m_durabilityToolEvent;                     // event for the tool durability
    public ToolEvent m_brokenToolEvent;                         // event for when the tool runs out of durability

    public Sprite m_iconSprite;
    #endregion
    #region private variables

    public int m_currentTapDurability;                           // the current number of durability in this tool
    private Scr_BrokenToolAudio m_brokenToolAudio;
    #endregion

    #region Attribues
    public ToolType ToolType { get { return m_toolType; } }
    public int TapPower { get { return m_tapPower; } }
    public int GatherAmount { get { return m_gatherAmount; } }

    public int CurrentDurability { get { return m_currentTapDurability; } set { m_currentTapDurability = value; } }
    public int TapDurability { get { return m_tapDurability; } }
    public bool IsFist { get { return m_isFist; } }
    public Sprite IconSprite { get{ return m_iconSprite; } }

    #endregion

    #region basic methods
    private void Awake()
    {
        // Durability starts full on Awake.
        m_currentTapDurability = m_tapDurability;               // reset durability
        m_brokenToolAudio = GetComponent<Scr_BrokenToolAudio>();
    }

    public void ReduceDurability(int taps)                      // reduce durability of the tools by amount of taps
    {
        // Events fire on every reduction, even for invincible tools.
        m_currentTapDurability -= taps;                         // reduce taps from current durability
        
        m_durabilityToolEvent.Invoke(this);                     // invoke durability event

        // A broken tool is reset to full durability right away, so it is reused unless a listener
        // of the broken event swaps it out. An invincible tool can go negative.
        if (m_currentTapDurability <= 0 && !m_isInvincible)                       // if durability is 0 and the tool is not invincible
        {            
            m_currentTapDurability = m_tapDurability;               // reset durability      
            // Needs a Scr_BrokenToolAudio on the same object.
            m_brokenToolAudio.PlayBrokenToolAudio();
            m_brokenToolEvent.Invoke(this);                     // invoke brokentool event
        }                                    
    }
    #endregion
}
