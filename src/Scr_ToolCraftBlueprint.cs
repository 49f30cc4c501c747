/// <summary>
/// Scr_ToolCraftBlueprint
/// 
/// This class holds the information needed to craft a tool
/// </summary>

using UnityEngine;

public class Scr_ToolCraftBlueprint : MonoBehaviour
{
    public ToolSpec m_toolSpec;                             // the occupation fo this tool
    public ToolType m_toolType;                             
	public string m_toolName;			                    // the name of the tool
    public BlockLoot m_FirstIngrediant;                     //Crafting Material one
    /// <summary>
    /// The ingredient amounts are plain integers; zero or negative values are not checked here.
    /// </summary>
    public int FirstIngrediantAmount;						//Amount is Taps to be used		
    public BlockLoot m_SecondIngrediant;                    // Crafting Material two
    public int SecondIngrediantAmount;						//Amount is Taps to be used	
    public BlockLoot m_ThirdIngrediant;                     //Third Crafting Material
    public int ThirdIngrediantAmount;

    public ToolLetter m_gatherLetter;                       // the letter that represents the amount of gather amount of this tool
    public ToolLetter m_powerLetter;                        // the letter the represents the tap power of this tool
    public ToolLetter m_durabilityLetter;                   // the letter the resents the tap durability

    // Use this for initialization
    void Start () 
	{
	}	
}
