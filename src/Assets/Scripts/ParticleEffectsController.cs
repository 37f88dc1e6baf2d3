/*
 * Acts as the central spawner for one-shot particle effects. Each Show method creates its prefab
 * at the given position with a fixed orientation, so callers pass only a position, plus an angle
 * for the hook effects. Player damage also triggers the screen splash, and a collected secret
 * spawns two effects.
 */
using UnityEngine;

public class ParticleEffectsController : MonoBehaviour {

	public GameObject playerDamagedParticles;
	public GameObject landingParticles, landingParticles2;
	public GameObject hookHitParticles, hookHitParticlesWood, hookHitParticlesPalm, hookNotHitParticles;
	public GameObject secretCollectedParticles;
	public GameObject rumCollectedParticles;
	public GameObject myGoldenShower;
	public GameObject lavaDeathParticles;
	public GameObject hookBrokeParticles;

	public DamageSplash myDamageScreenSplash;

	public void ShowPlayerDamagedParticles  (Vector2 position) {
		// Rotating 270 about x points the prefab's local forward axis up in world space.
		Instantiate(playerDamagedParticles, position, Quaternion.Euler(270f, 0f, 0f));
		myDamageScreenSplash.damageSplashNow();
	}
	public void ShowLandingParticles  (Vector2 position) {
		Instantiate(landingParticles, position, Quaternion.Euler(0f,0f,330f));
	}
	public void ShowLandingParticles2  (Vector2 position) {
		Instantiate(landingParticles2, position, Quaternion.Euler(270f,0f,0f));
	}

	public void ShowHookHitParticles  (Vector2 position, float angle) {
		// The hook angle minus 90 becomes the x rotation with y fixed at 90, so the burst's
		// direction follows the hook angle; the wood and palm variants use the same scheme.
		Instantiate(hookHitParticles, position, Quaternion.Euler(angle - 90f,90f, 0f));
	}
	public void ShowHookHitParticlesWood  (Vector2 position, float angle) {
		Instantiate(hookHitParticlesWood, position, Quaternion.Euler(angle - 90f,90f, 0f));
	}
	public void ShowHookHitParticlesPalm  (Vector2 position, float angle) {
		Instantiate(hookHitParticlesPalm, position, Quaternion.Euler(angle - 90f,90f, 0f));
	}
	public void ShowHookNotHitParticles  (Vector2 position, float angle) {
		// Uses the same angle scheme as the hit effects, but with y at 63 instead of 90.
		Instantiate(hookNotHitParticles, position, Quaternion.Euler(angle - 90f, 63f, 0f));
	}

	public void ShowSecretCollectedParticles (Vector2 position) {
		// A secret stacks two prefabs at the same point.
		Instantiate(myGoldenShower, position, Quaternion.Euler(0f, 0f, 341f));
		Instantiate(secretCollectedParticles, position, Quaternion.Euler(0f, 0f, 0f));
	}
	public void ShowRumCollectedParticles (Vector2 position) {
		Instantiate(rumCollectedParticles, position, Quaternion.Euler(0f, 0f, 0f));
	}

	public void ShowLavaDeathParticles (Vector2 position) {
		Instantiate(lavaDeathParticles, position, Quaternion.Euler(-90f, 0f, 0f));
	}

	public void ShowHookBrokeParticles (Vector2 position) {
		Instantiate(hookBrokeParticles, position, Quaternion.Euler(-90f, 0f, 0f));
	}

}
