/*
 * Drives the Throwing and Idling animator flags from canShoot and spawns one projectile per throw,
 * timed by the sprite the animation is showing.
 */
using UnityEngine;

public class ThrowMonkeyController : MonoBehaviour
{
    public GameObject ammo;
    public float throwForce = 1f;
    public Transform ammoSpawn;
    private bool canShoot;
    private Animator animator;
    private SpriteRenderer spriteRenderer;
    private bool rockShot;
    
    void Start()
    {
        canShoot = false;
        animator = GetComponent<Animator>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        rockShot = false;
    }

    void Update()
    {
        if (canShoot)
        {
            animator.SetBool("Throwing", true);
            animator.SetBool("Idling", false);
        }
        else
        {
            animator.SetBool("Throwing", false);
            animator.SetBool("Idling", true);
        }

        // Sprite monkeythrow_12 can stay on screen for several frames; rockShot allows one spawn
        // until monkeythrow_13 appears and clears the flag.
        if (spriteRenderer.sprite.name == "monkeythrow_12" && !rockShot)
        {
            GameObject clone = Instantiate(ammo, ammoSpawn.transform.position, ammoSpawn.transform.rotation);
            // This is a fixed leftward push of throwForce * fixedDeltaTime; with a fixedDeltaTime
            // of 0.02, a throwForce of 500 gives 10.
            clone.GetComponent<Rigidbody2D>().AddForce(Vector3.left * throwForce * Time.fixedDeltaTime);
            rockShot = true;
        }

        if (spriteRenderer.sprite.name == "monkeythrow_13" && rockShot)
        {
            rockShot = false;
        }
    }

    public void SetCanShoot(bool canShoot)
    {
        this.canShoot = canShoot;
    }
}
