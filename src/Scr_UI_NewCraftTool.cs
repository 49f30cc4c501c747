/*
 * Announces tools that have just become craftable. Start gathers blueprints of non-fist tools not
 * yet viewed. Each OnOreAdd finds the first one not yet crafted, viewed or announced whose
 * ingredients the ore inventory covers. It records that tool as new, switches to its tool panel,
 * raises an event and shows the new-craft icon. RemoveFromNewEvent marks a tool viewed and hides
 * the icon once no announced tool is still new.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;

[System.Serializable]
public class NewCraftToolEvent : UnityEvent<Scr_ToolCraftBlueprint>
{
}


[System.Serializable]
public class PanelIndexEvent : UnityEvent<int>
{
}



public class Scr_UI_NewCraftTool : MonoBehaviour
{
    public Scr_ToolInventory m_toolInv;
    public GameObject m_newCraftIcon;
    public NewCraftToolEvent m_newCraftToolEvent;
    public PanelIndexEvent m_panelIndexEvent;

    List<Scr_ToolCraftBlueprint> m_toolBlueprints;
    /// <summary>
    /// Keyed by blueprint object instance ID; true while announced and unseen, false after viewing.
    /// Entries are never removed, so OnOreAdd announces each tool at most once.
    /// </summary>
    Dictionary<int,bool> m_newTools;

    void Start()
    {
        m_toolBlueprints = new List<Scr_ToolCraftBlueprint>();
        m_newTools = new Dictionary<int,bool>();
        foreach(StoredTool s in m_toolInv.GetStoredTools())
        {
            if(s.tool.IsFist == false && s.hasViewedBefore == false)
            {
                m_toolBlueprints.Add(s.tool.GetComponent<Scr_ToolCraftBlueprint>());
            }
        }
    }

    public void OnOreAdd(Scr_OreInventory oreInv)
    {
        bool newFound = false;


        foreach(Scr_ToolCraftBlueprint tool in m_toolBlueprints)
        {
            if(m_toolInv.HasCraftBefore(tool) == false && m_toolInv.HasViewedBefore(tool) == false && m_newTools.ContainsKey(tool.gameObject.GetInstanceID()) == false)
            {
                
                int oreQua = oreInv.GetOreQuantity(tool.m_FirstIngrediant);

                if(oreQua < tool.FirstIngrediantAmount)
                {
                    continue;
                }

                // A second or third ingredient of BlockLoot.None counts as absent and is skipped.
                if(tool.m_SecondIngrediant != BlockLoot.None)
                {
                    oreQua = oreInv.GetOreQuantity(tool.m_SecondIngrediant);
                    if(oreQua < tool.SecondIngrediantAmount)
                    {
                        continue;
                    }
                }

                if(tool.m_ThirdIngrediant != BlockLoot.None)
                {
                    oreQua = oreInv.GetOreQuantity(tool.m_ThirdIngrediant);
                    if(oreQua < tool.ThirdIngrediantAmount)
                    {
                        continue;
                    }
                }

                newFound = true;
                m_newTools.Add(tool.gameObject.GetInstanceID(), true);
                swapToPanel(tool);
                m_newCraftToolEvent.Invoke(tool);
                // Only one tool is announced per ore addition; the others wait for a later call.
                break;


            }
        }
            

        if(newFound)
        {
            m_newCraftIcon.SetActive(true);
        }

    }

    void swapToPanel(Scr_ToolCraftBlueprint bluePrint)
    {
        // Maps tool type to panel index: axe 0, pickaxe 1, spade 2; other types invoke nothing.
        ToolType toolType = bluePrint.GetComponent<Scr_Tool>().ToolType;
        if(toolType == ToolType.Axe)
        {
            m_panelIndexEvent.Invoke(0);
        }
        if(toolType == ToolType.Pickaxe)
        {
            m_panelIndexEvent.Invoke(1);
        }
        if(toolType == ToolType.Spade)
        {
            m_panelIndexEvent.Invoke(2);
        }
    }

    public void RemoveFromNewEvent(Scr_ToolCraftBlueprint bluePrint)
    {
        if(m_newTools.ContainsKey(bluePrint.gameObject.GetInstanceID()))
        {
            // Only announced tools are marked viewed in the inventory; for others this call only
            // rechecks the icon.
            m_toolInv.ViewedBefore(bluePrint);
            m_newTools[bluePrint.gameObject.GetInstanceID()] = false;
        }
        // The icon stays on while any announced tool is still unviewed.
        bool active = false;
        foreach(KeyValuePair<int,bool> t in m_newTools)
        {
            if(t.Value)
            {
                active = t.Value;
                break;
            }
        }

        m_newCraftIcon.SetActive(active);
    }

    public bool isNewCraftTool(Scr_ToolCraftBlueprint bluePrint)
    {
        // ContainsKey is checked first, because indexing a missing key would throw.
        if(m_newTools.ContainsKey(bluePrint.gameObject.GetInstanceID()) && m_newTools[bluePrint.gameObject.GetInstanceID()])
        {
            return true;
        }
        else
        {
            return false;
        }
    }


}
