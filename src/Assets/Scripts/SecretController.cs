/*
 * Links a collectible in the scene to the Secret in the LevelStatus on Essentials whose number
 * matches secretNumberInXML. When a Player-layer collider enters, it adds that Secret to
 * foundLevelSecrets and plays the collect sound and particles. Update resolves the Secret lazily
 * and hides the object once the secret is in the found list, which covers both secrets found
 * earlier and the frame after collection.
 */
using UnityEngine;

public class SecretController : MonoBehaviour
{
    public int secretNumberInXML;
    private Secret thisSecret;
    private LevelStatus levelStatus;
    private bool triggered;
    private GameObject effects;

    void Awake()
    {
        levelStatus = GameObject.Find("Essentials").GetComponent<LevelStatus>();
        triggered = false;
        effects = GameObject.Find("Essentials/Effects");
    }

    // Update is called once per frame
    void Update()
    {
        if (thisSecret == null)
        {
            foreach (Secret secret in levelStatus.currentLevelSecrets)
            {
                if (secret.number == secretNumberInXML)
                {
                    thisSecret = secret;
                }
            }
        }
        
        if ((levelStatus.foundLevelSecrets.Count > 0) && (thisSecret != null))
        {
            foreach (Secret secret in levelStatus.foundLevelSecrets)
            {
                if (secret.number == thisSecret.number)
                {
                    gameObject.SetActive(false);
                }
            }
        }
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (LayerMask.LayerToName(collider.gameObject.layer) == "Player" && triggered == false)
        {
            levelStatus.foundLevelSecrets.Add(thisSecret);
            effects.GetComponent<SoundEffectController>().PlaySecretCollectedSound(transform.position);
            effects.GetComponent<ParticleEffectsController>().ShowSecretCollectedParticles(transform.position);
            // This blocks a second add if another Player-layer collider enters before the object
            // is hidden.
            triggered = true;
        }
    }
}
