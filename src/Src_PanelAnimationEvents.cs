/*
 * Relays panel animation moments as a bool event: true on slide down, false on slide up.
 * TestAniEvent also raises slide down, then deactivates the ore, tool, craft and option objects.
 */
using UnityEngine;

[System.Serializable]
public class Scr_PanelEvent : UnityEngine.Events.UnityEvent<bool>
{

}

public class Src_PanelAnimationEvents : MonoBehaviour {

    public GameObject ore;
    public GameObject tool;
    public GameObject craft;
    public GameObject option;

    public Scr_PanelEvent m_panelEvent;

    public void TestAniEvent()
    {
        PanelSlideDown();
        ore.SetActive(false);
        tool.SetActive(false);
        craft.SetActive(false);
        option.SetActive(false);
    }

    public void PanelSlideUp()
    {
        m_panelEvent.Invoke(false);
    }

    public void PanelSlideDown()
    {
        m_panelEvent.Invoke(true);
    }

}
