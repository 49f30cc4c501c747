/*
 * Keeps the craft grid's slots in step with the ore stock. Init gathers one Scr_CraftSlot per
 * child and must run before the other methods, which use that array. A refresh shows each slot's
 * second child only when its blueprint can be crafted.
 */
using UnityEngine;

public class Scr_UI_CraftGridRefresh : MonoBehaviour
{
    public Scr_UI_GenerateCraftPanel m_craftPanel;

    Scr_CraftSlot[] m_craftSlots;

    public void Init()
    {
        m_craftSlots = new Scr_CraftSlot[transform.childCount];
        for (int a = 0; a < transform.childCount; a++)
        {
            m_craftSlots[a] = transform.GetChild(a).GetComponent<Scr_CraftSlot>();
            m_craftSlots[a].Init();
        }
    }

    public void RefreshAvailableCraftIcons()
    {
        EnableCraftSlots();
        // Every indicator is hidden first, so slots that can no longer be crafted lose theirs.
        for (int a = 0; a < m_craftSlots.Length; a++)
        {
            m_craftSlots[a].transform.GetChild(1).gameObject.SetActive(false);
        }

        for (int a = 0; a < m_craftSlots.Length; a++)
        {
            if (m_craftPanel.IsCraftable(m_craftSlots[a].m_blueprint))
            {
                m_craftSlots[a].transform.GetChild(1).gameObject.SetActive(true);
            }
        }
    }

    public void EnableCraftSlots()
    {
        for (int a = 0; a < m_craftSlots.Length; a++)
        {
            m_craftSlots[a].OnGridEnable();
        }
    }

    public void DisableCraftSlots()
    {
        for (int a = 0; a < m_craftSlots.Length; a++)
        {
            m_craftSlots[a].OnGridDisable();
        }
    }

}
