/*
 * Enumerations used elsewhere for ore quantities, block categories and the loot a block yields.
 */
using UnityEngine;
using UnityEngine.Events;

public enum Quantity
{
    None, Five, Ten, Fithteen, TwentyFive, Fifty, OneHundred
}

public enum BlockType
{
    None, Soil, Mineral, Wood, Special
}

public enum BlockLoot
{
    None, Mud, Sand, Stone, Gold, Coal, Diamond, Jade, Sapphire, Ruby, Copper, Iron, Wood
}
