/*
 * Loads the secret list from the Secrets resource once, on Awake.
 */
using UnityEngine;

public class SecretLoader : MonoBehaviour {
	public const string path = "Secrets";
	public SecretContainer secretContainer;
	void Awake()
	{
		secretContainer = SecretContainer.Load(path);
	}
}
