/*
 * Keeps one music player alive across scene loads and exposes static calls to switch between menu
 * and level music, apply the saved volume and play a button click. The first instance to wake
 * becomes the static instance and survives loads; later copies destroy themselves. The static
 * menuMusicPlaying flag stops repeated menu-music calls from restarting the clip, and every other
 * track change or stop clears it.
 */
using System.Collections.Generic;
using UnityEngine;

public class MusicPlayer : MonoBehaviour {
	
	[SerializeField]
	private AudioClip menuMusic;
	[SerializeField]
	private List<AudioClip> levelMusics;
	[SerializeField]
	private AudioSource musicSource;
	[SerializeField]
	private AudioSource buttonSoundSource;


	protected virtual void Awake () {
		// The shared static SavingAndLoading is reassigned on every Awake, including by a
		// duplicate that is about to be destroyed.
		sl = new SavingAndLoading ();

		if (instance == null){
			instance = this;
			instance.musicSource.volume = sl.GetMusicVolume ();
			menuMusicPlaying = false;
			DontDestroyOnLoad (this);
		}	else{
			// The duplicate removes its whole GameObject, so each scene can hold a copy without
			// doubling the music.
			Destroy (gameObject);
			return;
		} 	
	}


	public static void PlayMenuMusic ()
	{ 
		if(instance != null)
		{
			if (instance.musicSource !=null) {
				// Skips the restart while menu music is already playing, so moving between menus
				// keeps it continuous.
				if (menuMusicPlaying == false) {
					instance.musicSource.Stop();
					instance.musicSource.clip = instance.menuMusic;
					instance.musicSource.Play ();

					menuMusicPlaying = true;
				}

			}
		}
		else
			Debug.LogError ("Unavailable MusicPlayer component");			
	}


	public static void PlayGameMusic() {
		if (instance != null) {
			if (instance.musicSource != null) {
				instance.musicSource.Stop ();
				instance.musicSource.clip = instance.levelMusics[1];
				instance.musicSource.Play ();

				menuMusicPlaying = false;
			}

		} else
			Debug.LogError ("Unavailable MusicPlayer component");
	}

	public static void StopGameMusic() {
		if (instance != null) {
			if (instance.musicSource != null) {
				instance.musicSource.Stop ();

				menuMusicPlaying = false;
			}

		} else
			Debug.LogError ("Unavailable MusicPlayer component");
	}



	public static void UpdateVolume ()
	{ 
		if(instance != null)
		{
			if (instance.musicSource !=null) {
				instance.musicSource.volume = sl.GetMusicVolume ();
			}
		}
		else
			Debug.LogError ("Error updating sound volume");			
	}

	public static void ChangeLevelMusic(string clipName) {
		if (instance != null) {
			if (instance.musicSource != null) {
				AudioClip clip = null;
				// There is no early exit, so if several clips share the name, the last one in the
				// list is used.
				foreach (AudioClip c in instance.levelMusics) {
					if (c.name.Equals (clipName)) {
						clip = c;
					}
				}
				if (clip != null) {
					instance.musicSource.Stop ();
					instance.musicSource.clip = clip;
					instance.musicSource.Play ();

					menuMusicPlaying = false;
				} else {
					Debug.Log ("Cannot find current levelmusic from levelMusic array. Check Music-prefab and levels.xml.");
				}

			}
		} else
			Debug.LogError ("Error changing level music.");
	}


	public static void PlayButtonSound()
	{ 
		if(instance != null)
		{
			if (instance.buttonSoundSource !=null) {

					// Sound volume is read from settings on each click, so slider changes apply
					// without a separate update call.
					instance.buttonSoundSource.volume = sl.GetSoundVolume ();
					instance.buttonSoundSource.Play ();

			}
		}
		else
			Debug.LogError ("Cannot play button sound!");			
	}


	private static SavingAndLoading sl;
	private static bool menuMusicPlaying;
	private static MusicPlayer instance;


}
