/*
 * Tracks how many of each tool the player holds, plus two per-tool flags, all keyed by the
 * m_toolID of the Scr_Tool components on this object's grandchildren. It also tells UnityEvent
 * listeners, by tool type, when tools change. Start builds the dictionaries from the hierarchy
 * unless the Load methods already supplied them. OnToolBroken lowers a count and, when none
 * remain, walks back through earlier siblings to pick the next tool. The crafting panel adds tools
 * and sets flags through the blueprint-based methods.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
public class Scr_ToolInventory : MonoBehaviour
{
    /// <summary>
    /// Change events carry the tool now in use for that type. OnToolBroken may pass null here when
    /// no fallback tool is left.
    /// </summary>
    public ToolEvent m_onSpadeChange;
    public ToolEvent m_onPickAxeChange;
    public ToolEvent m_onAxeChange;

    /// <summary>
    /// Load events fire only from the load methods below and carry the loaded tool itself, even
    /// when it is a fist.
    /// </summary>
    public ToolEvent m_onLoadSpadeChange;
    public ToolEvent m_onLoadPickAxeChange;
    public ToolEvent m_onLoadAxeChange;

    public ToolEvent m_onEquipSpade;
    public ToolEvent m_onEquipPickAxe;
    public ToolEvent m_onEquipAxe;

    /// <summary>
    /// Holds a quantity per tool ID. The other two dictionaries hold a flag per ID, which AddTools
    /// and ViewedBefore set to true.
    /// </summary>
    Dictionary<int, int> m_craftedTools;
    Dictionary<int, bool> m_uncraftedTools;
    Dictionary<int, bool> m_unviewedTools;

    public Dictionary<int, int> CraftedTools
    {
        get
        {
            return m_craftedTools;
        }
    }

    public Dictionary<int, bool> UncraftedTools
    {
        get
        {
            return m_uncraftedTools;
        }
    }

    public Dictionary<int, bool> UnviewedTools
    {
        get
        {
            return m_unviewedTools;
        }
    }

    // Use this for initialization
    void Start()
    {
        // Building is skipped when LoadCraftedTools ran first. Only this dictionary is tested, so
        // the other two loaders must also have run, or those dictionaries stay null. Each child is
        // a group and each grandchild must carry a Scr_Tool; a repeated m_toolID makes Add throw.
        if (m_craftedTools == null)
        {
            m_craftedTools = new Dictionary<int, int>();
            m_uncraftedTools = new Dictionary<int, bool>();
            m_unviewedTools = new Dictionary<int, bool>();
            for (int a = 0; a < transform.childCount; a++)
            {
                for (int b = 0; b < transform.GetChild(a).childCount; b++)
                {
                    int ID = transform.GetChild(a).GetChild(b).GetComponent<Scr_Tool>().m_toolID;
                    m_craftedTools.Add(ID, 0);
                    m_uncraftedTools.Add(ID, false);
                    m_unviewedTools.Add(ID, false);
                }
            }
        }

        // This runs on every Start, even after a load, so the first tool of groups 0, 1 and 2
        // always ends with a count of 1. The hierarchy needs at least three groups, each with a
        // child.
        m_craftedTools[transform.GetChild(0).GetChild(0).GetComponent<Scr_Tool>().m_toolID] = 1;
        m_craftedTools[transform.GetChild(1).GetChild(0).GetComponent<Scr_Tool>().m_toolID] = 1;
        m_craftedTools[transform.GetChild(2).GetChild(0).GetComponent<Scr_Tool>().m_toolID] = 1;
    }

    public void LoadCraftedTools(Dictionary<int, int> tools)
    {
        // Stores the caller's dictionary itself, so the caller's reference sees later changes made
        // here.
        m_craftedTools = tools;
    }

    public void LoadUncraftedTools(Dictionary<int, bool> uncraftedTools)
    {
        m_uncraftedTools = uncraftedTools;
    }

    public void LoadUnviewedTools(Dictionary<int, bool> unviewedTools)
    {
        m_unviewedTools = unviewedTools;
    }

    /// <summary>
    /// Recursively checks the sibling just before toolIndex and returns the first one with a
    /// positive count, or null once index 0 is passed. Example: counts 2, 0, 0, 0 at indices 0 to 3
    /// with toolIndex 3 checks index 2, then 1, then returns index 0.
    /// </summary>
    Scr_Tool FindTool(int toolIndex, Scr_Tool tool)
    {
        if (toolIndex > 0)
        {
            tool = tool.gameObject.transform.parent.GetChild(toolIndex - 1).GetComponent<Scr_Tool>();
        }
        else
        {   //No tools left in list
            return null;
        }

        if (m_craftedTools[tool.m_toolID] > 0)
        {
            return tool;
        }
        else
        {
            return FindTool(toolIndex - 1, tool);
        }
    }

    public void OnToolBroken(Scr_Tool tool)
    {
        // Example: a count of 1 becomes 0, so a fallback is searched for; a count of 3 becomes 2
        // and the same tool stays in use.
        int newQuantity = m_craftedTools[tool.m_toolID] - 1;
        Scr_Tool foundTool = null;
        if (newQuantity > 0)
        {
            foundTool = tool;
        }
        else
        {
            // Only lower sibling indices are searched, so the broken tool cannot come back here
            // even though its new count is stored afterwards.
            foundTool = FindTool(tool.transform.GetSiblingIndex(), tool);
        }

        m_craftedTools[tool.m_toolID] = newQuantity;

        // Tool types other than these three still update the count but raise no event.
        if (tool.ToolType == ToolType.Spade)
        {
            m_onSpadeChange.Invoke(foundTool);
        }
        else if (tool.ToolType == ToolType.Pickaxe)
        {
            m_onPickAxeChange.Invoke(foundTool);
        }
        else if (tool.ToolType == ToolType.Axe)
        {
            m_onAxeChange.Invoke(foundTool);
        }
    }

    public void OnToolLoad(Scr_Tool tool)
    {
        if (tool.ToolType == ToolType.Spade)
        {
            m_onSpadeChange.Invoke(tool);
            m_onLoadSpadeChange.Invoke(tool);
        }
        else if (tool.ToolType == ToolType.Pickaxe)
        {
            m_onPickAxeChange.Invoke(tool);
            m_onLoadPickAxeChange.Invoke(tool);
        }
        else if (tool.ToolType == ToolType.Axe)
        {
            m_onAxeChange.Invoke(tool);
            m_onLoadAxeChange.Invoke(tool);
        }
    }

    public void OnToolEquip(Scr_Tool tool)
    {
        // Load and change events fire before the equip event, so equip listeners act after the
        // load listeners have run.
        OnToolLoad(tool);

        if (tool.ToolType == ToolType.Spade)
        {
            m_onEquipSpade.Invoke(tool);
        }
        else if (tool.ToolType == ToolType.Pickaxe)
        {
            m_onEquipPickAxe.Invoke(tool);
        }
        else if (tool.ToolType == ToolType.Axe)
        {
            m_onEquipAxe.Invoke(tool);
        }
    }

    public void OnSpadeToolLoad(Scr_Tool tool)
    {
        // For a fist, the change event gets the first tool of group 2 instead, while the load
        // event below still receives the fist.
        if (!tool.IsFist)
        {
            m_onSpadeChange.Invoke(tool);
        }
        else
        {
            m_onSpadeChange.Invoke(transform.GetChild(2).GetChild(0).GetComponent<Scr_Tool>());
        }
        
        m_onLoadSpadeChange.Invoke(tool);
    }

    public void OnAxeToolLoad(Scr_Tool tool)
    {

        // For a fist, the change event gets the first tool of group 0 instead.
        if (!tool.IsFist)
        {
            m_onAxeChange.Invoke(tool);
        }
        else
        {
            m_onAxeChange.Invoke(transform.GetChild(0).GetChild(0).GetComponent<Scr_Tool>());
        }
        m_onLoadAxeChange.Invoke(tool);
    }

    public void OnPickAxeToolLoad(Scr_Tool tool)
    {
        // For a fist, the change event gets the first tool of group 1 instead.
        if (!tool.IsFist)
        {
            m_onPickAxeChange.Invoke(tool);
        }
        else
        {
            m_onPickAxeChange.Invoke(transform.GetChild(1).GetChild(0).GetComponent<Scr_Tool>());
        }
        m_onLoadPickAxeChange.Invoke(tool);
    }

    public ArrayList GetStoredTools()
    {
        ArrayList list = new ArrayList();
        // This returns only active Scr_Tool components, including one on this object if present.
        // Each one's ID must be in all three dictionaries, or the lookup throws
        // KeyNotFoundException.
        Scr_Tool[] tools = GetComponentsInChildren<Scr_Tool>();
        foreach (Scr_Tool tool in tools)
        {
            StoredTool addedTool = new StoredTool();
            addedTool.quanity = m_craftedTools[tool.m_toolID];
            addedTool.tool = tool;
            addedTool.hasCraftBefore = m_uncraftedTools[tool.m_toolID];
            addedTool.hasViewedBefore = m_unviewedTools[tool.m_toolID];
            list.Add(addedTool);
        }
        return list;
    }

    public void AddTools(Scr_ToolCraftBlueprint tool, int quantity)
    {
        // The blueprint must sit on the same GameObject as its Scr_Tool. An ID that Start did not
        // register throws KeyNotFoundException.
        m_craftedTools[tool.GetComponent<Scr_Tool>().m_toolID] += quantity;
        // This is set on every craft. HasCraftBefore reads this flag, which is how the crafting
        // panel detects a first craft.
        m_uncraftedTools[tool.GetComponent<Scr_Tool>().m_toolID] = true;
    }

    public bool HasCraftBefore(Scr_ToolCraftBlueprint tool)
    {
        return m_uncraftedTools[tool.GetComponent<Scr_Tool>().m_toolID];
    }

    public bool HasViewedBefore(Scr_ToolCraftBlueprint tool)
    {
        return m_unviewedTools[tool.GetComponent<Scr_Tool>().m_toolID];
    }

    public void ViewedBefore(Scr_ToolCraftBlueprint tool)
    {
        m_unviewedTools[tool.GetComponent<Scr_Tool>().m_toolID] = true;
    }
}
