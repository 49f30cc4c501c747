/*
 * One crafting grid slot bound to a blueprint. Its third child is a new-item marker, shown while
 * the blueprint counts as new; turning the toggle on sends the blueprint to the craft panel and
 * clears its new flag. Init must run before the grid events, because they use the cached Toggle.
 */
using UnityEngine;
using UnityEngine.UI;

public class Scr_CraftSlot : MonoBehaviour {

    public Scr_ToolCraftBlueprint m_blueprint;

    public Scr_UI_GenerateCraftPanel m_craftPanel;
    public Scr_UI_NewCraftTool m_newCraftTool;

    private Toggle m_toggle;

    // Use this for initialization
    public void Init () {
        m_toggle = GetComponent<Toggle>();
    }

    public void OnGridEnable()
    {
        transform.GetChild(2).gameObject.SetActive(m_newCraftTool.isNewCraftTool(m_blueprint));
        if (m_toggle.isOn)
        {
            m_craftPanel.ToolIconSelected(m_blueprint);
        }
    }

    public void OnGridDisable()
    {
        m_toggle.isOn = false;
    }

    public void OnToggleChange(bool state)
    {
        if (state)
        {
            m_craftPanel.ToolIconSelected(m_blueprint); // only makes sense if it was an on state change
            m_newCraftTool.RemoveFromNewEvent(m_blueprint);
            transform.GetChild(2).gameObject.SetActive(m_newCraftTool.isNewCraftTool(m_blueprint));
        }
    }
}
