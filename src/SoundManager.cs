using UnityEngine;
using System.Collections.Generic;

/*************************************************************************************************************************
                                                Basic Usage of the SoundManager
**************************************************************************************************************************
SoundManager.Instance.PlayClip("AudioClipName/AudioClipPath", volumeLevel, IsLooped);
volumeLevel - Float -  0 - 1 
IsLooped - bool 
Example : SoundManager.Instance.PlayClip("Clips/AirPlaneSound", 1, false);

SoundManager.Instance.PlayMusic("AudioClipName/AudioClipPath", volumeLevel, IsLooped);
Example : SoundManager.Instance.PlayMusic("Clips/AirPlaneSound", 1, false);

Note : In PlayClip the AudioClipPath is the folder path of the audio clip which is inside the Resources Folder.
	   This method creates a gameobject, attaches the audiosource and destroys it after completion of the clip if it is not looping.

**************************************************************************************************************************/

public class SoundManager
{
	#region Variables
	/// <summary>
	/// Only looping clips are kept here; one-shot sources destroy themselves and are never added,
	/// so the pause, stop and play helpers below cannot reach them.
	/// </summary>
	public List<AudioSource>m_AudioClipList	 = new List<AudioSource>();
	/// <summary>
	/// Looping music sources only, filled by PlayMusic; MuteMusic and UnMuteMusic prune destroyed
	/// entries before touching the rest.
	/// </summary>
	public List<AudioSource>m_MusicClipList	 = new List<AudioSource>();

	private static SoundManager g_ISoundManager;
	public bool m_bIsClipMute;
	public bool m_bIsMusicMute; 
	#endregion
	#region Properties
	/// <summary>
	/// Lazily created plain C# singleton, not a MonoBehaviour, so it survives scene loads while the
	/// sources it lists may be destroyed.
	/// </summary>
	public static SoundManager Instance
	{
		get
		{
			if(g_ISoundManager == null)
			{
				g_ISoundManager = new SoundManager();
			}
			return g_ISoundManager;
		}
		
	}    
	#endregion
	#region Constructor
	private SoundManager(){}
	#endregion


	#region PublicMethods
	/// <summary>
	/// Play the Clip
	/// </summary>
	/// <param name="clip">Clip.</param>
	/// <param name="volume">Volume.</param>
	/// <param name="loop">If set to <c>true</c> loop.</param>
	public AudioSource PlayClip(AudioClip clip,float volume = 1,bool loop = false)
	{	
		// A null clip throws here on clip.name; the string overloads guard against that, this one
		// does not.
		GameObject audioGameObject = new GameObject("Audio: " + clip.name);
		AudioSource audioSource = audioGameObject.AddComponent<AudioSource>();
		if (audioSource != null)
		{
			audioSource.clip = clip;
			audioSource.volume  = volume;
			if(!m_bIsClipMute)
			{
				audioSource.mute	= false;
			}
			else
			{
				audioSource.mute	= true;
			}
			
			audioSource.loop = loop;
			
			// Only non-looping sounds are deleted when they finish playing
			if (!loop)
			{
			    // Destroy is delayed by the clip length, so the object lives exactly as long as
			    // one play-through of the clip.
			    Object.Destroy(audioGameObject, audioSource.clip.length);
			}
			else
			{
					m_AudioClipList.Add(audioSource);
			}
			// Force start the audio for .NET scripts
			audioSource.enabled = false;
			// Enabling the source starts playback here, which needs playOnAwake left at its
			// default of true.
			audioSource.enabled = true;
			
			return audioSource;
		}
		return null;
	}
	/// <summary>
	/// Play the Clip
	/// </summary>
	/// <param name="Path">Path.</param>
	/// <param name="volume">Volume.</param>
	/// <param name="loop">If set to <c>true</c> loop.</param>
	public AudioSource PlayClip(string Path,float volume = 1,bool loop = false)
	{	
		// Path is relative to a Resources folder and has no file extension; a missing clip returns
		// null instead of throwing.
		AudioClip clip = (AudioClip)Resources.Load(Path,typeof(AudioClip));
		if(clip != null)
		{
			return PlayClip(clip,volume,loop);
		}
		return null;
	}
	/// <summary>
	/// Plays the music.
	/// </summary>
	/// <param name="volume">Volume.</param>
	/// <param name="loop">If set to <c>true</c> loop.</param>
	public AudioSource PlayMusic(AudioClip clip,float volume = 1,bool loop = false)
	{	
		// Same flow as PlayClip, but checks the music mute flag and tracks looping sources in the
		// music list.
		GameObject audioGameObject = new GameObject("Audio: " + clip.name);
		AudioSource audioSource = audioGameObject.AddComponent<AudioSource>();
		if (audioSource != null)
		{
			audioSource.clip = clip;
			audioSource.volume  = volume;
			if(!m_bIsMusicMute)
			{
			audioSource.mute	= false;
			}
			else
			{
				audioSource.mute	= true;
			}
			audioSource.loop = loop;
			
			// Only non-looping sounds are deleted when they finish playing
			if (!loop)
			{
				Object.Destroy(audioGameObject, audioSource.clip.length);
			}
			else
			{
				m_MusicClipList.Add(audioSource);
			}
			// Force start the audio for .NET scripts
			audioSource.enabled = false;
			audioSource.enabled = true;
			
			return audioSource;
		}
		return null;
	}
	/// <summary>
	/// Plays the music.
	/// </summary>
	/// <param name="volume">Volume.</param>
	/// <param name="loop">If set to <c>true</c> loop.</param>
	public AudioSource PlayMusic(string Path,float volume = 1,bool loop = false)
	{	
		AudioClip clip = (AudioClip)Resources.Load(Path,typeof(AudioClip));
		if(clip != null)
		{
			return PlayMusic(clip,volume,loop);
		}
		return null;
	}

	public void PauseAllSound()
	{
		m_AudioClipList.RemoveAll((pSource) => (pSource == null));
		foreach(AudioSource source in m_AudioClipList)
		{
			source.Pause();
		}
	}

	public void PauseSound(string ClipName)
	{
		m_AudioClipList.RemoveAll((pSource) => (pSource == null));
		foreach(AudioSource source in m_AudioClipList)
		{
			// Matches the first source whose clip asset name equals ClipName, not the GameObject
			// name that carries the "Audio: " prefix.
			if(source.clip.name == ClipName)
			{
				source.Pause();
				break;
			}
		}
	}

	public void StopAllSound()
	{
		m_AudioClipList.RemoveAll((pSource) => (pSource == null));
		foreach(AudioSource source in m_AudioClipList)
		{
			source.Stop();
		}
	}
	
	public void StopSound(string ClipName)
	{
		m_AudioClipList.RemoveAll((pSource) => (pSource == null));
		foreach(AudioSource source in m_AudioClipList)
		{
			if(source.clip.name == ClipName)
			{
				source.Stop();
				break;
			}
		}
	}

	public void PlayAllSound()
	{
		m_AudioClipList.RemoveAll((pSource) => (pSource == null));
		foreach(AudioSource source in m_AudioClipList)
		{
			source.Play();
		}
	}
	
	public void PlaySound(string ClipName)
	{
		m_AudioClipList.RemoveAll((pSource) => (pSource == null));
		foreach(AudioSource source in m_AudioClipList)
		{
			if(source.clip.name == ClipName)
			{
				source.Play();
				break;
			}
		}
	}

	public void MuteMusic()
	{
		m_bIsMusicMute = true;
		// Unity's overloaded == treats destroyed sources as null, so this removes sources whose
		// objects were already destroyed.
		m_MusicClipList.RemoveAll((pSource) => (pSource == null));
		foreach(AudioSource source in m_MusicClipList)
		{
			source.mute =true;
		}
	}

	public void UnMuteMusic()
	{
		m_bIsMusicMute = false;
		m_MusicClipList.RemoveAll((pSource) => (pSource == null));
		foreach(AudioSource source in m_MusicClipList)
		{
			source.mute =false;
		}
	}

	public void Mute()
	{
		// The flag is set before the loop so that clips started later are also created muted.
		m_bIsClipMute = true;
		m_AudioClipList.RemoveAll((pSource) => (pSource == null));
		foreach(AudioSource source in m_AudioClipList)
		{
			source.mute =true;
		}
	}
	
	public void UnMute()
	{
		m_bIsClipMute = false;
		m_AudioClipList.RemoveAll((pSource) => (pSource == null));
		foreach(AudioSource source in m_AudioClipList)
		{
			source.mute =false;
		}
	}
	
	#endregion
}
