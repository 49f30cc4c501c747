/*
 * Scales a durability bar on its y axis, starting at 1 when full and shrinking by 1/TapDurability
 * per tap. ToolChange resets it to full.
 */
using UnityEngine;

public class Scr_UI_DurabilityChange : MonoBehaviour
{
    RectTransform m_rectTransform;

    private void Awake()
    {
        m_rectTransform = GetComponent<RectTransform>();
    }

    public void ToolDurabilityChange(Scr_Tool tool)
    {
        m_rectTransform.localScale = new Vector3(m_rectTransform.localScale.x, m_rectTransform.localScale.y - 1 / (float)(tool.TapDurability), m_rectTransform.localScale.z);
    }

    public void ToolDurabilityChangeOnLoad(Scr_Tool tool)
    {
        if (!tool.IsFist)
        {
            m_rectTransform.localScale = new Vector3(1, 1, 1);
            // Example: TapDurability 10 and CurrentDurability 7 give 3 taps, so y becomes 1 - 0.1
            // * 3 = 0.7.
            int tapsHit = tool.TapDurability - tool.CurrentDurability;
            m_rectTransform.localScale = new Vector3(m_rectTransform.localScale.x, m_rectTransform.localScale.y - 1 / (float)(tool.TapDurability) * tapsHit, m_rectTransform.localScale.z);
        }
    }

    public void ToolChange(Scr_Tool tool)
    {
        m_rectTransform.localScale = new Vector3(1, 1, 1);
    }
}
