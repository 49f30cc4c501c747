/*
 * Holds the slot machine's clips and per-sound volumes. One-shot effects play through the shared
 * sound component at the global effect level times their own volume. The reel spin and ore
 * emission loops share the single backing AudioSource, so starting either replaces the other.
 */
using UnityEngine;

public class Scr_SlotMachineAudio : MonoBehaviour
{
    public AudioSource m_slotMachineBacingTrack;
    public AudioClip m_reelSound;
    public AudioClip m_reelStopSound;
    public AudioClip m_reelSucessSound;
    /// <summary>
    /// Loop clip for the reel spin, played through m_slotMachineBacingTrack rather than as a
    /// one-shot.
    /// </summary>
    public AudioClip m_reelSpinLoop;
    public AudioClip m_emitOreLoop;
    public AudioClip m_emitOreStop;
    public AudioClip m_oreEmitSingleSound;
    public AudioClip m_pullLeverSound;
    public AudioClip m_releaseLeverSound;

    /// <summary>
    /// Each volume is a factor from 0 to 1 multiplied by the global effect level; 0.5 at a level of
    /// 0.8 plays at 0.4.
    /// </summary>
    [Range(0, 1)]
    public float m_reelSoundVolume;
    [Range(0, 1)]
    public float m_reelStopVolume;
    [Range(0, 1)]
    public float m_reelLoopVolume;
    [Range(0, 1)]
    public float m_reelSucessVolume;
    [Range(0, 1)]
    public float m_emitOreLoopVolume;
    [Range(0, 1)]
    public float m_emitOreStopVolume;
    [Range(0, 1)]
    public float m_oreEmitSingleVolume;
    [Range(0, 1)]
    public float m_pullLeverVolume;
    [Range(0, 1)]
    public float m_releaseLeverVolume;

    public void PlayReelSound()
    {
        Scr_SoundController.SoundComponent.PlayOneShot(m_reelSound, Scr_SoundController.SoundEffectLevel * m_reelSoundVolume);
    }

    public void PlayReelStopSound()
    {
        Scr_SoundController.SoundComponent.PlayOneShot(m_reelStopSound, Scr_SoundController.SoundEffectLevel * m_reelStopVolume);
    }

    public void PlaySlotMachineBackingTrack()
    {
        m_slotMachineBacingTrack.clip = m_reelSpinLoop;
        m_slotMachineBacingTrack.loop = true;
        // The volume is set only when the loop starts.
        m_slotMachineBacingTrack.volume = m_reelLoopVolume * Scr_SoundController.SoundEffectLevel;
        m_slotMachineBacingTrack.Play();
    }

    public void StopSlotMachineBackingTrack()
    {
        // Stopping the source also ends the ore emission loop if that clip is the one playing.
        m_slotMachineBacingTrack.Stop();
    }

    public void PlaySucessSound()
    {
        Scr_SoundController.SoundComponent.PlayOneShot(m_reelSucessSound, Scr_SoundController.SoundEffectLevel * m_reelSucessVolume);
    }

    public void PlayOreEmitTrack()
    {
        m_slotMachineBacingTrack.loop = true;
        m_slotMachineBacingTrack.clip = m_emitOreLoop;
        m_slotMachineBacingTrack.volume = m_emitOreLoopVolume * Scr_SoundController.SoundEffectLevel;
        m_slotMachineBacingTrack.Play();
    }

    public void StopOreEmitTrack()
    {
        // The loop is stopped and replaced on the same source by the stop clip, which plays once
        // with looping turned off.
        m_slotMachineBacingTrack.Stop();
        m_slotMachineBacingTrack.clip = m_emitOreStop;
        m_slotMachineBacingTrack.loop = false;
        m_slotMachineBacingTrack.volume = m_emitOreStopVolume * Scr_SoundController.SoundEffectLevel;
        m_slotMachineBacingTrack.Play();
    }

    public void PlayOreEmitSingleSound()
    {
        Scr_SoundController.SoundComponent.PlayOneShot(m_oreEmitSingleSound, Scr_SoundController.SoundEffectLevel * m_oreEmitSingleVolume);
    }


    public void PlayLeverPullSound()
    {
        Scr_SoundController.SoundComponent.PlayOneShot(m_pullLeverSound, Scr_SoundController.SoundEffectLevel * m_pullLeverVolume);
    }

}
