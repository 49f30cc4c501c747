/*
 * Switches among panels under one animator. With no panel open, a click opens the chosen panel and
 * slides up. Clicking the open panel fires the slide-down event and clears the active index, and
 * clicking another panel swaps them without animation. Animation callbacks report when sliding up
 * or down finishes for the active panel.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using System;

[System.Serializable]
public class PanelEvent : UnityEvent<int>
{
}

public class Scr_UI_PanelController : MonoBehaviour
{
    public PanelEvent m_panelSlideUpEvent;
    public PanelEvent m_panelSlideDownEvent;
    public PanelEvent m_panelQuiteCloseEvent;
    public PanelEvent m_panelSwapEvent;
    public PanelEvent m_panelSlideUpFinishedEvent;
    public PanelEvent m_panelSlideDownFinishedEvent;
    public GameObject[] panels;

    Animator m_animator;
    bool m_SecondRun = false;
    bool m_firstRun = true;
    /// <summary>
    /// 10 stands for no active panel in this code and is set whenever a panel closes.
    /// </summary>
    int activePanel = 10;
    bool m_invokeSlideDownComplete = true;

    void Awake()
    {
        m_animator = GetComponent<Animator>();
    }

    /// <summary>
    /// The first LateUpdate activates every panel and the second deactivates them all, so each
    /// panel object is active for one frame before starting hidden.
    /// </summary>
    void LateUpdate()
    {
        if (m_SecondRun == true && m_firstRun != true)
        {
            foreach (GameObject panel in panels)
            {
                panel.SetActive(false);
            }

            m_SecondRun = false;
        }

        if (m_firstRun)
        {
            foreach (GameObject panel in panels)
            {
                panel.SetActive(true);
            }

            m_SecondRun = true;
            m_firstRun = false;
        }
    }

    public void OnClick(int panelIndex)
    {
        if (panels[panelIndex].activeSelf)
        {
            m_animator.SetTrigger("Slide_Up");
            m_panelSlideDownEvent.Invoke(panelIndex);
            activePanel = 10;
        }
        else
        {
            m_invokeSlideDownComplete = true;
            bool active = false;
            int index = 0;
            int count = 0;
            // Finds the open panel; if several are open, the last one wins.
            foreach (GameObject panel in panels)
            {
                if (panel.activeSelf)
                {
                    index = count;
                    active = true;
                }
                ++count;
            }

            if (active != true)
            {
                m_panelSlideUpEvent.Invoke(panelIndex);
                panels[panelIndex].SetActive(true);
                m_animator.SetTrigger("Slide_Up");
                activePanel = panelIndex;
            }
            else
            {
                m_panelSwapEvent.Invoke(panelIndex);
                panels[index].SetActive(false);
                panels[panelIndex].SetActive(true);
                activePanel = panelIndex;
            }
        }

    }

    /// <summary>
    /// Clicking the button of the already active panel only raises the swap event instead of
    /// closing it.
    /// </summary>
    public void ToolButtonClick(int index)
    {
        if (activePanel != index)
        {
            OnClick(index);
        }
        else
        {
            m_panelSwapEvent.Invoke(index);
        }
    }

    public void PanelFinishedSlideUp()
    {
        m_panelSlideUpFinishedEvent.Invoke(activePanel);
    }
    public void PanelFinishedSlideDown()
    {
        // isStartSlideUpEventActive can turn this event off; each OnClick that opens or swaps a
        // panel turns it back on.
        if (m_invokeSlideDownComplete)
        {
            m_panelSlideDownFinishedEvent.Invoke(activePanel);
        }
    }

    /// <summary>
    /// A variant of OnClick. Closing hides the panel at once and raises the close event. Opening
    /// with no panel open only triggers the animation and does not activate the panel.
    /// </summary>
    public void OnClosePanelInvisbleAndQuite(int panelIndex)
    {
        if (panels[panelIndex].activeSelf)
        {
            panels[panelIndex].SetActive(false);
            m_animator.SetTrigger("Slide_Up");
            m_panelQuiteCloseEvent.Invoke(panelIndex);
            activePanel = 10;
        }
        else
        {
            bool active = false;
            int index = 0;
            int count = 0;
            foreach (GameObject panel in panels)
            {
                if (panel.activeSelf)
                {
                    index = count;
                    active = true;
                }
                ++count;
            }

            if (active != true)
            {
                m_animator.SetTrigger("Slide_Up");
            }
            else
            {
                panels[index].SetActive(false);
                panels[panelIndex].SetActive(true);
                activePanel = panelIndex;
            }
        }
    }

    public void isStartSlideUpEventActive(bool active)
    {
        m_invokeSlideDownComplete = active;
    }
}
