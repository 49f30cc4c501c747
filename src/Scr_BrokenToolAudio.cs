/*
 * Plays the broken-tool clip once, at its inspector volume times the global sound effect level.
 */
using UnityEngine;

public class Scr_BrokenToolAudio : MonoBehaviour {

    public AudioClip m_brokenToolClip;
    [Range(0.0f, 1.0f)]
    public float m_brokenToolVollume;

    public void PlayBrokenToolAudio()
    {
        Scr_SoundController.SoundComponent.PlayOneShot(m_brokenToolClip, m_brokenToolVollume * Scr_SoundController.SoundEffectLevel);
    }
}
