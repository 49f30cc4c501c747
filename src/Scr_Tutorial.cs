/*
 * Runs a one-pass crafting tutorial as a chain of steps, each locking or unlocking UI and showing
 * a hint. Each step method after the first checks that m_currentStep names it and then advances
 * it, so calls that arrive out of order do nothing. CraftTutorialStep1 checks only the play flag.
 * The final step restores the UI and clears m_playTutorial, after which every gated method does
 * nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class Scr_Tutorial : MonoBehaviour
{
    /// <summary>
    /// Values run 0 to 5 in declared order. After step method N runs, the state names step N+1.
    /// </summary>
    enum CraftTutorialStepStates{ STEP_1, STEP_2, STEP_3, STEP_4, STEP_5, FINISH_STEP }

    public Button[] m_disableButtonsStep1;
    public Button[] m_toolDurabilityCircles;
    public GameObject m_blockTapMessage;
    public GameObject m_craftPanelButtonTapMessage;
    public GameObject m_axeIconTapMessage;

    public Button[] m_disableButtonsStep2;
    public GameObject m_craftButtonTapMessage;
    public Toggle[] m_disableAxeCraftIcons;
    public Button m_takeButton;
    public GameObject m_equipButtonTapMessage;

    public Button[] m_advertButtons;
    public Button[] m_advertAvoidanceButtons;

    public GameObject m_greyOutPanel;

    public Scrollbar m_axeScrollBar;
    public ScrollRect m_axeScrollRect;
    public Scr_PointerBlockHit m_blockPointer;

    CraftTutorialStepStates m_currentStep;
    bool m_playTutorial= true;
    bool m_firstStepComplete;

    /// <summary>
    /// Exposes the step as its enum index. For example, restoring 2 leaves the tutorial waiting for
    /// CraftTutorialStep2. Numbers outside 0 to 5 match no step, so no gated step runs.
    /// </summary>
    public int CurrentCraftTutorialStep
    {
        get
        {
            return (int)m_currentStep;
        }

        set
        {
            m_currentStep = (CraftTutorialStepStates)value;
        }
    }

    public bool PlayTutorial
    {
        get
        {
            return m_playTutorial;
        }

        set
        {
            m_playTutorial = value;
        }
    }

    public void BlockTapTutorialStart()
    {
        if (m_playTutorial)
        {
            foreach (Button button in m_advertButtons)
            {
                button.interactable = false;
            }
            foreach (Button button in m_advertAvoidanceButtons)
            {
                button.interactable = true;
                button.gameObject.SetActive(true);
            }
            m_blockTapMessage.SetActive(true);
        }
    }

    /// <summary>
    /// Unlike the other entry points, the advert button changes here apply even when m_playTutorial
    /// is false; only CraftTutorialStep1 checks it.
    /// </summary>
    public void ResumeFromload()
    {
        foreach (Button button in m_advertButtons)
        {
            button.interactable = false;
        }
        foreach (Button button in m_advertAvoidanceButtons)
        {
            button.interactable = true;
            button.gameObject.SetActive(true);
        }
        CraftTutorialStep1();
    }

    public void BlockTapTutorialComplete(Scr_Level level)
    {
        if (m_playTutorial)
        {
            m_blockTapMessage.SetActive(false);
        }
    }

    /// <summary>
    /// Starts step 1 only for a plain (WOOD_TOOL-spec) axe blueprint while the tutorial is still at
    /// STEP_1.
    /// </summary>
    public void IsFirstCraft(Scr_ToolCraftBlueprint blueprint)
        {
            // Step 1 moves the state to STEP_2, so later wood axe crafts do not restart the
            // tutorial.
            if (m_playTutorial && blueprint.m_toolSpec == ToolSpec.WOOD_TOOL && blueprint.m_toolType == ToolType.Axe && m_currentStep == CraftTutorialStepStates.STEP_1)
            {
                CraftTutorialStep1();
            }
        }

    public void CraftTutorialStep1()
    {
        if (m_playTutorial)
        {
            m_greyOutPanel.SetActive(true);
            m_craftPanelButtonTapMessage.SetActive(true);
            // Rebuilding the layout before and after setting the position moves the list to the
            // top (1) using the current content size. Disabling the ScrollRect then holds it
            // there.
            Canvas.ForceUpdateCanvases();
            m_axeScrollRect.verticalNormalizedPosition = 1;
            m_axeScrollRect.enabled = false;
            Canvas.ForceUpdateCanvases();
            foreach (Button button in m_disableButtonsStep1)
            {
                button.interactable = false;
                button.image.color = new Color(182 / 255f, 182 / 255f, 182 / 255f);
            }
            foreach (Button button in m_toolDurabilityCircles)
            {
                button.interactable = false;
            }
            // Disables the block pointer component while the crafting steps run.
            m_blockPointer.enabled = false;
            m_currentStep = CraftTutorialStepStates.STEP_2;
        }
    }

    public void CraftTutorialStep2()
    {
        if (m_playTutorial && m_currentStep == CraftTutorialStepStates.STEP_2)
        {
            m_craftPanelButtonTapMessage.SetActive(false);
            // Reapplies the step 1 locks before adding the step 2 ones.
            foreach (Button button in m_disableButtonsStep1)
            {
                button.interactable = false;
                button.image.color = new Color(182 / 255f, 182 / 255f, 182 / 255f);
            }
            foreach (Button button in m_toolDurabilityCircles)
            {
                button.interactable = false;
            }
            foreach (Button button in m_disableButtonsStep2)
            {
                button.interactable = false;
                button.image.color = new Color(182 / 255f, 182 / 255f, 182 / 255f);
            }
            m_axeIconTapMessage.SetActive(true);
            foreach (Toggle toggle in m_disableAxeCraftIcons)
            {
                toggle.interactable = false;
                // ColorBlock is a struct, so it is copied, edited and assigned back. disabledColor
                // is the colour a non-interactable toggle shows.
                ColorBlock cb = toggle.colors;
                cb.disabledColor = new Color(182 / 255f, 182 / 255f, 182 / 255f);
                toggle.colors = cb;
            }
            // The advert avoidance buttons stay visible but stop responding until step 5 hides
            // them.
            foreach (Button button in m_advertAvoidanceButtons)
            {
                button.interactable = false;
            }
            m_currentStep = CraftTutorialStepStates.STEP_3;
        }
    }

    public void CraftTutorialStep3()
    {
        if (m_playTutorial && m_currentStep == CraftTutorialStepStates.STEP_3)
        {
            m_axeIconTapMessage.SetActive(false);
            m_craftButtonTapMessage.SetActive(true);
            m_currentStep = CraftTutorialStepStates.STEP_4;
        }
    }

    public void CraftTutorialStep4()
    {
        if (m_playTutorial && m_currentStep == CraftTutorialStepStates.STEP_4)
        {
            m_firstStepComplete = false;
            m_craftButtonTapMessage.SetActive(false);
            m_equipButtonTapMessage.SetActive(true);
            // The take button stays locked until CraftTutorialStep5 unlocks it and gives it a
            // second fixed tint.
            m_takeButton.interactable = false;
            m_takeButton.image.color = new Color(182 / 255f, 182 / 255f, 182 / 255f);
            m_currentStep = CraftTutorialStepStates.STEP_5;
        }
    }

    public void CraftTutorialStep5()
    {
        if (m_playTutorial && m_currentStep == CraftTutorialStepStates.STEP_5)
        {
            m_equipButtonTapMessage.SetActive(false);
            m_takeButton.interactable = true;
            m_takeButton.image.color = new Color(151 / 255f, 199 / 255f, 55 / 255f);
            // Undoes every lock from steps 1 and 2, applying the second fixed tint where the
            // earlier steps set the dim one.
            foreach (Button button in m_disableButtonsStep1)
            {
                button.interactable = true;
                button.image.color = new Color(151 / 255f, 199 / 255f, 55 / 255f);
            }
            foreach(Button button in m_toolDurabilityCircles)
            {
                button.interactable = true;
            }
            foreach (Button button in m_disableButtonsStep2)
            {
                button.interactable = true;
                button.image.color = new Color(151 / 255f, 199 / 255f, 55 / 255f);
            }

            foreach (Toggle toggle in m_disableAxeCraftIcons)
            {
                toggle.interactable = true;
                ColorBlock cb = toggle.colors;
                cb.disabledColor = new Color(214 / 255f, 247 / 255f, 165 / 255f);
                toggle.colors = cb;
            }
            foreach (Button button in m_advertButtons)
            {
                button.interactable = true;
            }
            // Only here are the advert avoidance buttons hidden and the advert buttons turned back
            // on.
            foreach (Button button in m_advertAvoidanceButtons)
            {
                button.interactable = false;
                button.gameObject.SetActive(false);
            }
            m_axeScrollRect.enabled = true;
            m_currentStep = CraftTutorialStepStates.FINISH_STEP;
            m_greyOutPanel.SetActive(false);
            // Clearing the flag makes every gated method do nothing from now on, including
            // BlockTapTutorialStart and CraftTutorialStep1.
            m_playTutorial = false;
        }
    }
}
