using UnityEngine;

public class ShowBottle : MonoBehaviour
{
    private GameObject bottleParticles;
    private PlayerStatus playerStatus;

    // Start is called before the first frame update
    void Start()
    {
        // These paths must exist in the scene, or the lookups fail.
        playerStatus = GameObject.Find("Essentials/Player/Player body").GetComponent<PlayerStatus>();
        bottleParticles = GameObject.Find("Essentials/Menus/InGameCanvas/GlowGold");
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter2D(Collider2D col)
    {
        // Touching it turns godMode off and shows the gold glow.
        if (col.tag == "Player")
        {
            playerStatus.godMode = false;
            bottleParticles.SetActive(true);
        }
    }
}
