using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelStatus : MonoBehaviour {
	public List<Secret> currentLevelSecrets = new List<Secret>();
	public List<Secret> foundLevelSecrets = new List<Secret>();
	public bool levelComplete;
	void Start()
	{
		// Keeps the secrets whose scene name matches the active scene. Needs a SecretLoader on
		// this object with its container filled before Start.
		foreach (Secret secret in GetComponent<SecretLoader>().secretContainer.secrets)
		{
			if (secret.scene == SceneManager.GetActiveScene().name)
			{
				currentLevelSecrets.Add(secret);
			}
		}
	}
}
