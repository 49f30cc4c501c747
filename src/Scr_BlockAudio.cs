/*
 * Plays block hit and destroy clips as one-shots, each at its inspector volume (0 to 1) times the
 * global sound effect level; the handler signatures match the block hit and destroy events, whose
 * arguments go unused.
 */
using UnityEngine;

public class Scr_BlockAudio : MonoBehaviour {

    public AudioClip m_hitSoundClip;
    public AudioClip m_destorySoundClip;
    [Range(0.0f, 1.0f)]
    public float m_blockHitAudio;
    [Range(0.0f, 1.0f)]
    public float m_blockDestoryAudio;

    public void PlayHitSound(Scr_Block block)
    {
        Scr_SoundController.SoundComponent.PlayOneShot(m_hitSoundClip, m_blockHitAudio * Scr_SoundController.SoundEffectLevel);
    }

    public void PlayDestorySound(Scr_Block block, int gatherAmount)
    {
        Scr_SoundController.SoundComponent.PlayOneShot(m_destorySoundClip, m_blockDestoryAudio * Scr_SoundController.SoundEffectLevel);
    }
}
