/*
 * Plays one-off sounds by spawning a copy of the matching prefab at a given point with no
 * rotation; the methods differ only in which prefab field they use. Playing and removing the copy
 * is up to what the prefab carries. Callers such as SecretController reach this component through
 * the Effects object, and each field must hold a prefab before its method is called.
 */
using UnityEngine;

public class SoundEffectController : MonoBehaviour
{
    public GameObject playerDamagedSound;
    public GameObject hookSound;
    public GameObject hookHitSound;
    public GameObject hookNotHitSound;
    public GameObject landingSound;
    public GameObject secretCollectedSound;
    public GameObject rumCollectedSound;
    public GameObject successSound;
    public GameObject failSound;
    public GameObject ropeSnap;

    public SoundEffectController() {
    }

    public void PlayPlayerDamagedSound(Vector2 position)
    {
        // The Vector2 position becomes a Vector3 with z = 0, so every sound spawns on the z = 0
        // plane.
        Instantiate(playerDamagedSound, position, Quaternion.identity);
    }
    public void PlayHookSound(Vector2 position)
    {
        Instantiate(hookSound, position, Quaternion.identity);
    }
    public void PlayHookHitSound(Vector2 position)
    {
        Instantiate(hookHitSound, position, Quaternion.identity);
    }

    public void PlayHookNotHitSound(Vector2 position)
    {
        Instantiate(hookNotHitSound, position, Quaternion.identity);
    }

    public void PlayLandingSound(Vector2 position)
    {
        Instantiate(landingSound, position, Quaternion.identity);
    }

    public void PlaySecretCollectedSound(Vector2 position)
    {
        Instantiate(secretCollectedSound, position, Quaternion.identity);
    }

    public void PlayRumCollectedSound(Vector2 position)
    {
        Instantiate(rumCollectedSound, position, Quaternion.identity);
    }

    public void PlaySuccessSound(Vector2 position)
    {
        Instantiate(successSound, position, Quaternion.identity);
    }

    public void PlayFailSound(Vector2 position)
    {
        Instantiate(failSound, position, Quaternion.identity);
    }

    public void PlayRopeSnapSound(Vector2 position)
    {
        Instantiate(ropeSnap, position, Quaternion.identity);
    }
}
