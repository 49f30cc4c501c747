/*
 * Tool enumerations, plus the StoredTool record pairing a tool with its count and crafted and
 * viewed flags.
 */
using UnityEngine;

public enum ToolLetter
{
    S = 83, A = 65, B = 66, C = 67, D = 68, E = 69, F = 70
}

public enum ToolType
{
    None, Pickaxe, Spade, Axe
}

public enum ToolSpec
{
    WOOD_TOOL, STONE_TOOL, COPPER_TOOL, IRON_TOOL, STEEL_TOOL, GOLD_TOOL, JADE_ENCRUSTED_TOOL,
    SAPPHIRE_ENCRUSTED_TOOL, RUBY_ENCRUSTED_TOOL, DIAMOND_ENCRUSTED_TOOL, JADE_TOOL, SAPPHIRE_TOOL, RUBY_TOOL, DIAMOND_TOOL, TERRA_TOOL
}

/// <summary>
/// A default value has a null tool and zero count, which icon code treats as empty.
/// </summary>
public struct StoredTool {
    public int quanity;
    public Scr_Tool tool;
    public bool hasCraftBefore;
    public bool hasViewedBefore;

};
