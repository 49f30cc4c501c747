/*
 * Relays a toggle's state to events: a select event with the slot's tool whenever the toggle turns
 * on, and a sound event only on a real change after the first call.
 */
using UnityEngine;
using UnityEngine.UI;
public class Scr_ToolSlot : MonoBehaviour
{
    public ToolEvent m_toolIconSelectEvent;
    public PanelEvent m_toolAudioEvent;

    Scr_Tool m_tool;
    public Scr_Tool Tool
    {
        get
        {
            return m_tool;
        }
        set
        {
            m_tool = value;
        }
    }

    bool m_state;
    bool m_starup = true;
    public void OnToggleChange(bool state)
    {
        if(m_state != state && !m_starup)
            m_toolAudioEvent.Invoke(0);
        if (state == true) m_toolIconSelectEvent.Invoke(m_tool);
        m_state = state;
        m_starup = false;
    }
}
