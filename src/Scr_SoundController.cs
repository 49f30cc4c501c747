/*
 * Keeps one AudioSource for sound effects in a static field, along with static volume levels that
 * other scripts read, such as Scr_PanelAudio scaling clips by UIEffectLevel. Music uses a separate
 * per-instance source whose volume combines the music level, the effects source volume and
 * MasterMusicLevel.
 */
using UnityEngine;
using System;

public class Scr_SoundController : MonoBehaviour
{
	static private AudioSource m_SoundComponent;
	static private float m_SoundEffectLevel = 1f;
	static private float m_UIEffectLevel = 1f;
	public AudioSource MusicComponent;
	[Range(0f, 1f)]public float MasterMusicLevel = 1f;
	static private float m_MusicEffectLevel = 1f;

	static public AudioSource SoundComponent{
		get{return m_SoundComponent;}
	}

	static public float SoundEffectLevel{
		get{return m_SoundEffectLevel;}
		set{m_SoundEffectLevel = value;}
	}

	static public float UIEffectLevel{
		get{return m_UIEffectLevel;}
		set{m_UIEffectLevel = value;}
	}

	static public float MusicEffectLevel{
		get{return m_MusicEffectLevel;}
		set{m_MusicEffectLevel = value;}
	}

	void Awake () 
	{
		// A later controller destroys its own object, so the first one's source stays the shared
		// one.
		if(m_SoundComponent != null)
		{
			Destroy (this.gameObject);
		}
		else
		{	
			m_SoundComponent = GetComponent<AudioSource>();

			if(m_SoundComponent == null)
			{
				m_SoundComponent = gameObject.AddComponent<AudioSource>();
			}

			DontDestroyOnLoad(m_SoundComponent);
		}
	}

    void Start()
    {
        // With a music level of 1, an effects source volume of 1 and a master level of 0.5, music
        // plays at 0.5.
        MusicComponent.volume = m_MusicEffectLevel * SoundComponent.volume * MasterMusicLevel;
    }

	public void PlayMusic()
	{
		MusicComponent.Play();
	}

	public void PauseMusic()
	{
		MusicComponent.Pause();
	}

	public void UnPauseMusic()
	{
		MusicComponent.UnPause();
	}

	public void SetSoundEffectLevel(float level)
	{
		m_SoundEffectLevel = level;
        // One value drives both game and UI effect levels.
        m_UIEffectLevel = level;
	}

	public void SetMusicEffectLevel(float level)
	{
		// The stored music level is the already scaled source volume: a level of 0.8 with a master
		// of 0.5 stores 0.4.
		MusicComponent.volume = level * MasterMusicLevel;
		MusicEffectLevel = MusicComponent.volume;
	}

	public void SetMasterLevel(float level)
	{
	}
}
