/*
 * Holds ore counts keyed by the integer value of each BlockLoot. Awake sets every enum value to
 * zero so lookups for any defined BlockLoot succeed. Additions fire m_oreAddEvent; removals do
 * not.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.Events;

[Serializable]
public class OreInventoryEvent : UnityEvent<Scr_OreInventory>
{

}

public class Scr_OreInventory : MonoBehaviour
{
    public OreInventoryEvent m_oreAddEvent;
    private Dictionary<int, int> m_oreQuantitys = new Dictionary<int, int>();

    public Dictionary<int, int> OreQuantitys
    {
        get { return m_oreQuantitys; }
        // A replacement dictionary needs a key for every BlockLoot, or the lookups below throw
        // KeyNotFoundException.
        set { m_oreQuantitys = value; }
    }

    void Awake()
    {
        // init
        var blockLootValues = Enum.GetValues(typeof(BlockLoot));

        foreach(int blockLoot in blockLootValues)
        {
            m_oreQuantitys.Add(blockLoot, 0);
        }
    }

    public void AddOre(Scr_Block block, int gatherAmount)
    {
        m_oreQuantitys[(int)block.BlockLoot] += gatherAmount;
        m_oreAddEvent.Invoke(this);
    }

    public void AddOre(BlockLoot blockLoot, int gatherAmount)
    {
        m_oreQuantitys[(int)blockLoot] += gatherAmount;
        m_oreAddEvent.Invoke(this);
    }

    public int GetOreQuantity(BlockLoot lootType)
    {
        return m_oreQuantitys[(int)lootType];
    }

    /// <summary>
    /// Removes only when enough ore is held: with 5 held, removing 3 leaves 2 and returns true,
    /// while removing 7 returns false and changes nothing. None is always refused.
    /// </summary>
    public bool RemoveOreQuantity(BlockLoot lootType, int quantity)
    {
        if(lootType == BlockLoot.None)
        {
            return false;
        }

        if(m_oreQuantitys[(int)lootType] >= quantity)
        {
            m_oreQuantitys[(int)lootType] -= quantity;
            return true;
        }
        return false;
    }
}
