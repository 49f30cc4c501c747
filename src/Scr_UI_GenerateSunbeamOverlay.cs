/*
 * Fills a panel announcing the first craft of a tool. GeneratePanel must run first, because the
 * equip button sends that tool's Scr_Tool through m_equiptToolEvent. Both buttons reset the image
 * scale to one.
 */
using UnityEngine;
using UnityEngine.UI;

public class Scr_UI_GenerateSunbeamOverlay : MonoBehaviour
{
    public Image m_toolImage;
    public Text m_toolText;
    public ToolEvent m_equiptToolEvent;
    Scr_ToolCraftBlueprint m_tool;

    public void OnTakeButtonPressed()
    {
        m_toolImage.rectTransform.localScale = Vector3.one;
    }

    public void OnEquiptButtonPressed()
    {
        this.m_equiptToolEvent.Invoke(m_tool.GetComponent<Scr_Tool>());
        m_toolImage.rectTransform.localScale = Vector3.one;
    }

    public void GeneratePanel(Scr_ToolCraftBlueprint tool)
    {
        m_tool = tool;
        m_toolImage.sprite = tool.GetComponent<Scr_Tool>().IconSprite;
        m_toolText.text = "First " + tool.m_toolName + " Crafted";
    }
}
