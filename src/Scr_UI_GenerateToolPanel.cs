/*
 * Shows the player's stored tools as icons in three groups: axes, spades and pickaxes. Awake
 * caches each group's child transforms. Each enable refreshes the stored tool list and shows only
 * the axe group, hiding the other two. The per-type Enable methods then assign that type's stored
 * tools to the icons in order and check the toggle of the held tool.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public partial class Scr_UI_GenerateToolPanel : MonoBehaviour
{
    public Scr_ToolInventory m_toolInventory;
    public RectTransform m_AxeToolIconParent;
    public RectTransform m_SpadeToolIconParent;
    public RectTransform m_PickAxeToolIconParent;
    public Scr_PlayerController m_PlayerController;

    ArrayList m_AxeToolIcons;
    ArrayList m_SpadeToolIcons;
    ArrayList m_PickAxeToolIcons;

    /// <summary>
    /// OnEnable fills this from the inventory, and it must do so before any Enable method runs.
    /// </summary>
    ArrayList m_storedTools;

    void Awake()
    {
        m_AxeToolIcons = new ArrayList();
        m_SpadeToolIcons = new ArrayList();
        m_PickAxeToolIcons = new ArrayList();
        for (int i = 0; i < m_AxeToolIconParent.childCount; i++)
        {
            m_AxeToolIcons.Add(m_AxeToolIconParent.GetChild(i));
        }
        for (int i = 0; i < m_SpadeToolIconParent.childCount; i++)
        {
            m_SpadeToolIcons.Add(m_SpadeToolIconParent.GetChild(i));
        }
        for (int i = 0; i < m_PickAxeToolIconParent.childCount; i++)
        {
            m_PickAxeToolIcons.Add(m_PickAxeToolIconParent.GetChild(i));
        }
    }

    void OnEnable()
    {
        m_storedTools = m_toolInventory.GetStoredTools();
        m_PickAxeToolIconParent.gameObject.SetActive(false);
        EnablePickAxeIcons(false);
        m_AxeToolIconParent.gameObject.SetActive(true);
        EnableAxeIcons(true);
        m_SpadeToolIconParent.gameObject.SetActive(false);
        EnableSpadeIcons(false);
    }

    public void EnableAxeIcons(bool enable)
    {
        EnableIcons(m_AxeToolIcons, ToolType.Axe, m_PlayerController.m_axe, enable);
    }

    public void EnablePickAxeIcons(bool enable)
    {
        EnableIcons(m_PickAxeToolIcons, ToolType.Pickaxe, m_PlayerController.m_pickaxe, enable);
    }

    public void EnableSpadeIcons(bool enable)
    {
        EnableIcons(m_SpadeToolIcons, ToolType.Spade, m_PlayerController.m_spade, enable);
    }

    /// <summary>
    /// Each icon of the group, in order, takes the next stored tool of that type; it shows only
    /// while enabled and held, and its toggle is on for the tool the player holds.
    /// </summary>
    void EnableIcons(ArrayList icons, ToolType toolType, Scr_Tool heldTool, bool enable)
    {
        int storedIndex = 0;
        foreach (Transform icon in icons)
        {
            // A default StoredTool has a null tool and zero quantity, so an icon with no matching
            // stored tool is hidden, unchecked and given a null tool.
            StoredTool stored = new StoredTool();
            // storedIndex persists across icons, so matches are handed out in list order and none
            // is given twice. With axe, spade, axe stored, the first two axe icons get entries 0
            // and 2.
            while (storedIndex < m_storedTools.Count && stored.tool == null)
            {
                StoredTool next = (StoredTool)m_storedTools[storedIndex++];
                if (next.tool.ToolType == toolType)
                {
                    stored = next;
                }
            }
            icon.GetComponent<Scr_ToolSlot>().Tool = stored.tool;
            icon.gameObject.SetActive(enable && stored.quanity > 0);
            icon.GetComponent<Toggle>().isOn = stored.tool != null && stored.tool == heldTool;
        }
    }
}
