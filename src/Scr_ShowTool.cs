/*
 * Forwards show-tool start and finish to the matching Scr_PanelAudio sounds.
 */
using UnityEngine;

public class Scr_ShowTool : MonoBehaviour
{
    public Scr_PanelAudio m_panelAudio;

    public void ShowTool()
    {
        m_panelAudio.PlayShowTool();
    }

    public void FinishShowTool()
    {
        m_panelAudio.PlayFinishShowTool();
    }
}
