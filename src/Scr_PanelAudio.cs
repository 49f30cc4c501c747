/*
 * Plays one-shot UI sounds for panels and tool crafting through the shared AudioSource that
 * Scr_SoundController exposes. Each public Play method pairs one clip with its own inspector
 * volume and scales it by the global UI effect level, so a volume of 0.8 with a UIEffectLevel of
 * 0.5 plays at 0.4. The methods take no arguments and keep no state, and callers such as
 * Scr_ShowTool invoke them directly. A Scr_SoundController must have run its Awake first, because
 * SoundComponent is null until then.
 */
using UnityEngine;

public class Scr_PanelAudio : MonoBehaviour
{
    public AudioClip m_panelSlideUp;
    public AudioClip m_panelSlideDown;
    public AudioClip m_panelSwap;
    public AudioClip m_buttonClick;
    public AudioClip m_craftTool;
    public AudioClip m_equipTool;
    public AudioClip m_showTool;
    public AudioClip m_finishShowTool;
    public AudioClip m_newCraftTool;

    /// <summary>
    /// Range only limits the inspector slider to 0..1; values set from code are not clamped.
    /// </summary>
    [Range(0f, 1f)]
    public float m_panelSlideUpVolume;

    [Range(0f, 1f)]
    public float m_panelSlideDownVolume;

    [Range(0f, 1f)]
    public float m_panelSwapVolume;

    [Range(0f, 1f)]
    public float m_buttonClickVolume;

    [Range(0f, 1f)]
    public float m_craftToolVolume;

    [Range(0f, 1f)]
    public float m_equipToolVolume;

    [Range(0f, 1f)]
    public float m_showToolVolume;

    [Range(0f, 1f)]
    public float m_finishShowToolVolume;

    [Range(0f, 1f)]
    public float m_newCraftToolVolume;

    public void PlayPanelSlideUp()
    {
        // PlayOneShot lets several clips overlap on the one shared source without cutting each
        // other off.
        Scr_SoundController.SoundComponent.PlayOneShot(m_panelSlideUp, m_panelSlideUpVolume * Scr_SoundController.UIEffectLevel);
    }

    public void PlayPanelSlideDown()
    {
        Scr_SoundController.SoundComponent.PlayOneShot(m_panelSlideDown, m_panelSlideDownVolume * Scr_SoundController.UIEffectLevel);
    }

    public void PlayPanelSwap()
    {
        Scr_SoundController.SoundComponent.PlayOneShot(m_panelSwap, m_panelSwapVolume * Scr_SoundController.UIEffectLevel);
    }

    public void PlayButtonClick()
    {
        Scr_SoundController.SoundComponent.PlayOneShot(m_buttonClick, m_buttonClickVolume * Scr_SoundController.UIEffectLevel);
    }

    public void PlayCraftTool()
    {
        Scr_SoundController.SoundComponent.PlayOneShot(m_craftTool, m_craftToolVolume * Scr_SoundController.UIEffectLevel);
    }

    public void PlayEquipTool()
    {
        Scr_SoundController.SoundComponent.PlayOneShot(m_equipTool, m_equipToolVolume * Scr_SoundController.UIEffectLevel);
    }

    public void PlayShowTool()
    {
        Scr_SoundController.SoundComponent.PlayOneShot(m_showTool, m_showToolVolume * Scr_SoundController.UIEffectLevel);
    }

    public void PlayFinishShowTool()
    {
        Scr_SoundController.SoundComponent.PlayOneShot(m_finishShowTool, m_finishShowToolVolume * Scr_SoundController.UIEffectLevel);
    }

    public void PlayNewCraftToolEvent()
    {
        Scr_SoundController.SoundComponent.PlayOneShot(m_newCraftTool, m_newCraftToolVolume * Scr_SoundController.UIEffectLevel);
    }
}
