/*
 * Runs the story intro screen: it starts the menu music, then either returns to the main menu or
 * loads the first level's scene from the LevelLoader's list.
 */
using System.Collections.Generic;
using UnityEngine;
using Application = UnityEngine.Application;

public class StartStoryMenuController : MonoBehaviour {

	private List<Level> levels;

	private void Start () {
		MusicPlayer.PlayMenuMusic ();
		levels = GetComponent<LevelLoader> ().levelContainer.levels;
	}

	private void Update () {
		
	}

	public void BackPressed() {
		MusicPlayer.PlayButtonSound ();
		Application.LoadLevel ("MainMenu");
	}

	public void NextPressed() {
		MusicPlayer.PlayButtonSound ();
		Application.LoadLevel(levels[0].scene);
	}
}
