/*
 * Runs the options screen: loads the saved music and sound volumes into two sliders, writes each
 * slider change back to storage, and returns to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;
using Application = UnityEngine.Application;

public class OptionsController : MonoBehaviour {

	private SavingAndLoading sl;

	public GameObject musicSlider;
	public GameObject soundSlider;

	// Use this for initialization
	private void Start () {
		sl = new SavingAndLoading ();

		MusicPlayer.PlayMenuMusic ();

		musicSlider.GetComponent<Slider> ().value = sl.GetMusicVolume();
		soundSlider.GetComponent<Slider> ().value = sl.GetSoundVolume ();
	}
	
	// Update is called once per frame
	private void Update () {
		
	}

	public void BackPressed() {
		MusicPlayer.PlayButtonSound ();
		Application.LoadLevel ("MainMenu");
	}

	public void musicSliderValueChanged() {
		sl.SetMusicVolume(musicSlider.GetComponent<Slider> ().value);
		sl.SaveChanges ();

		// Only the music change is pushed to the player right away; sound volume is read at each
		// button click.
		MusicPlayer.UpdateVolume ();
	}

	public void soundSliderValueChanged() {
		sl.SetSoundVolume (soundSlider.GetComponent<Slider> ().value);
		sl.SaveChanges ();
	}
}
