/// <summary>
/// Scr_PlayerController
/// 
/// Controller of the player
/// when a block is picked, the block is hited by the player. 
/// 
/// Player always has a pickaxe and a spade -> this tools will be given by the player component configurations
/// If the block picked is a mineral block then the player pickaxe will hit the block
/// if the block is soil then the player spade will hit the block
/// if the block is wood then the player axe will hit the block
/// If the tool where not attach then the player own "fist" tool will be used as alternative
/// the player fist tool is used as default
/// </summary>
using UnityEngine;
using UnityEngine.Analytics;

public class Scr_PlayerController : MonoBehaviour {
    
    #region public variables
    /// <summary>
    /// The default tools the player can have
    /// the order of each one should respect the ToolType enum order
    /// </summary>
    //Default tools
    public Scr_Tool m_pickaxe;      // important component this holds the type of the tool so it cant be read on the script 
    public Scr_Tool m_spade;
    public Scr_Tool m_axe;
    #endregion 

    #region private variables
    private Scr_Tool m_fist;                                  // when the player doesnt have any tool this tool is used
    private Scr_GooglePlayService m_playServices;
    #endregion

    #region initial setup 
    private void Awake()
    {
        // The fist is the Scr_Tool on this same object, so that component must exist or BlockTouch
        // fails on a null tool.
        m_fist = GetComponent<Scr_Tool>();                                                                              // get the fist tool
        // Found by object name; the scene must contain "GooglePlayService".
        m_playServices = GameObject.Find("GooglePlayService").GetComponent<Scr_GooglePlayService>();
    }
    #endregion

    public void BlockTouch(Scr_Block block)                                     // when the player touch a block to hit it
    {
        Scr_Tool currentTool = null;

        // Unity's implicit bool is false for null and destroyed tools, so a destroyed tool also
        // falls back to the fist. Stone and other types always use the fist.
        if (m_spade && block.BlockType == BlockType.Soil)                       // if the tool is not null and the block type is the same as the attached tool
            currentTool = m_spade;
        else if (m_pickaxe && block.BlockType == BlockType.Mineral)             // if the tool is not null and the block type is the same as the attached tool   
            currentTool = m_pickaxe;
        else if (m_axe && block.BlockType == BlockType.Wood)                    // if the tool is not null and the block type is the same as the attached tool      
            currentTool = m_axe;
        else
            currentTool = m_fist;                           // else -> fist


        // The punch achievement is counted even when a slot was reset to the fist by an Attach
        // call, since that tool reports IsFist.
        if(currentTool.IsFist)
        {
            m_playServices.IncrementBlockPunchedAchievement();
        }

        block.Hit(currentTool.TapPower, currentTool.GatherAmount);                       // hit the block
        // Durability drops after the hit, so the last tap of a tool still uses its full power.
        currentTool.ReduceDurability(1);                                // reduce tool durability
    }


    #region tool attach
    public void AttachSpade(Scr_Tool tool)              // attach a new spade
    {
        // A null or wrong-type tool puts the fist into the slot instead of leaving it empty, so
        // later taps on that block type count as punches.
        if(tool && tool.ToolType == ToolType.Spade)     // if spade is not null and the tool is a spade
            m_spade = tool;                             // attach tool
        else                                            // else
            m_spade = m_fist;                           // attach fist
    }

    public void AttachPickAxe(Scr_Tool tool)            // attach a new pickaxe
    {
        if(tool && tool.ToolType == ToolType.Pickaxe)   // if pickaxe is not null and tool is a pickaxe
            m_pickaxe = tool;                           // attach tool
        else                                            // else
            m_pickaxe = m_fist;                         // attach fist
    }

    public void AttachAxe(Scr_Tool tool)                // attach a axe
    {
        if (tool && tool.ToolType == ToolType.Axe)      // if axe is not null and tool is a axe 
            m_axe = tool;                               // attach tool
        else                                            // else
            m_axe = m_fist;                             // attach fist
    }
    #endregion

}
