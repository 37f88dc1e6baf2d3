/*
 * Loads the level list from the Levels resource once, on Awake.
 */
using UnityEngine;

public class LevelLoader : MonoBehaviour {
	public const string path = "Levels";
	public LevelContainer levelContainer;
	void Awake()
	{
		levelContainer = LevelContainer.Load(path);
	}
}
