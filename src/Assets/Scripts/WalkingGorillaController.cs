/*
 * A melee enemy that casts one horizontal ray each way. When a ray's first hit is on the Player
 * layer, it faces that way and pushes toward the player until the attack animation takes over, and
 * each punch deals one randomized hit through PlayerStatus. The Attacking flag is set by a
 * separate trigger script and read back from the Animator here. At zero health it plays a death
 * sound, switches to Dying, reshapes its colliders, and after the last death frame fades out and
 * is destroyed. Damage comes from impacts and saw blades under a half-second cooldown.
 */
using UnityEngine;

public class WalkingGorillaController : MonoBehaviour
{
    public float destroyAfterSeconds = 3;
    public LayerMask targets;
    public float followRange = 10;
    public float followSpeed = 10;
    public float followAccelerationForce = 1000;
    public int damagePerHit = 1;
    public int health = 100;

    /// <summary>
    /// On death, big stays enabled and slides down, while small1 and small2 are switched off.
    /// </summary>
    public CircleCollider2D big, small1, small2;
    public GameObject deathSound;
    public GameObject gorillaSound;
    public GameObject healthBar;
    public GameObject hitDamageSound;

    GameObject player;
    Animator animator;
    SpriteRenderer spriteRenderer;

    private RaycastHit2D lookRight, lookLeft;

    /// <summary>
    /// hitted allows one damage per punch, dead is what GetDead reports, and deathStarted keeps the
    /// one-time death setup from repeating.
    /// </summary>
    private bool hitted, dead, deathStarted;
    private BoxCollider2D collider;
    float maxHealth;
    SpriteRenderer healthSprite;

    private float hurtCooldownTime = 0.5f;
    /// <summary>
    /// A hit counts only while this is below zero, and each counted hit resets it; the 0.5 start
    /// ignores hits during the first half second.
    /// </summary>
    private float hurtCooldownTimer = 0.5f;
    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.Find("Essentials/Player/Player body");
        animator = GetComponent<Animator>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        hitted = false;
        dead = false;
        deathStarted = false;
        collider = GetComponent<BoxCollider2D>();
        maxHealth = health;
        healthSprite = healthBar.GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        if (health <= 0) { health = 0; }
        // The bar is 2 units wide at full health. It shades from green to yellow above half health
        // and from yellow to red below half.
        healthBar.transform.localScale = new Vector3(Mathf.Max(0, (health / maxHealth) * 2), 0.15f, 1);
        healthSprite.color = health > 0.5 * maxHealth ? new Vector4(Mathf.Min(1, (maxHealth - health) / (maxHealth / 2)), 1, 0, 1) : new Vector4(1, Mathf.Max(0, health / (maxHealth / 2)), 0, 1);
        // The death setup runs once, turning off the gorilla sound and every movement flag in
        // favor of Dying.
        if (health <= 0 && !deathStarted)
        {
            Instantiate(deathSound, transform.position, Quaternion.identity);
            gorillaSound.SetActive(false);
            dead = true;
            animator.SetBool("Dying", true);
            animator.SetBool("Walking", false);
            animator.SetBool("Idling", false);
            animator.SetBool("Attacking", false);

            deathStarted = true;
        }

        if (dead)
        {
            Vector2 currentColliderSize = collider.size;
            Vector2 currentColliderOffset = collider.offset;

            float currentFirstSetupOffset = big.offset.y;

            // Each frame moves the collider a deltaTime fraction of the remaining way toward its
            // lying shape, so it settles gradually.
            currentColliderSize.x = Mathf.Lerp(collider.size.x, 2.34f, Time.deltaTime);
            currentColliderSize.y = Mathf.Lerp(collider.size.y, 0.858f, Time.deltaTime);
            currentColliderOffset.x = Mathf.Lerp(collider.offset.x, 0.12f, Time.deltaTime);
            currentColliderOffset.y = Mathf.Lerp(collider.offset.y, -0.59f, Time.deltaTime);

            currentFirstSetupOffset = Mathf.Lerp(big.offset.y, -0.34f, Time.deltaTime);

            collider.size = currentColliderSize;
            collider.offset = currentColliderOffset;

            big.offset = new Vector2(big.offset.x, currentFirstSetupOffset);

            small1.enabled = false;
            small2.enabled = false;
        }

        // These guards stop removal from being rescheduled every frame the death frame shows, or
        // after fading has begun.
        if (spriteRenderer.sprite.name == "Gorilladeath_19" && !IsInvoking("StartDestroying") && !IsInvoking("FadeAndDestroyObject"))
        {
            Invoke("StartDestroying", destroyAfterSeconds);
        }

        // Both rays start at the pivot and reach followRange. Only the first hit on targets is
        // tested, so obstacles on that mask block sight.
        lookRight = Physics2D.Raycast(transform.position, Vector3.right, followRange, targets);
        lookLeft = Physics2D.Raycast(transform.position, Vector3.left, followRange, targets);
        if (!dead)
        {
            // The right ray is checked first, so if both rays see the player, the gorilla goes
            // right.
            if (lookRight.collider != null && LayerMask.LayerToName(lookRight.collider.gameObject.layer) == "Player")
            {
                Debug.DrawLine(transform.position, new Vector3(transform.position.x + followRange, transform.position.y, transform.position.z), Color.green);
                Debug.DrawLine(transform.position, new Vector3(transform.position.x - followRange, transform.position.y, transform.position.z), Color.red);
                // Facing is set by overwriting the whole scale with -1 or 1 on x, so any other
                // scale on this object is replaced.
                transform.localScale = new Vector3(-1, 1, 1);
                if (!animator.GetBool("Attacking"))
                {
                    // Force is applied only while horizontal speed is under followSpeed, which
                    // caps the chase speed.
                    if (Mathf.Abs(GetComponent<Rigidbody2D>().velocity.x) < followSpeed) { GetComponent<Rigidbody2D>().AddForce(Vector3.right * followAccelerationForce * Time.deltaTime); }
                    animator.SetBool("Idling", false);
                    animator.SetBool("Walking", true);
                }
                else if (animator.GetBool("Attacking"))
                {
                    // hitted latches on punch frame 16 and is re-armed on frame 17, so each punch
                    // cycle deals damage once, however many Updates frame 16 lasts.
                    if (spriteRenderer.sprite.name == "Gorillapunch_16" && hitted == false)
                    {
                        // The damage is damagePerHit times 0.8 to 1.2, rounded. At 5 that gives 4
                        // to 6, and at 1 it always gives 1.
                        GameObject.Find("Essentials/Player/Player body").GetComponent<PlayerStatus>().ReduceDrunknessByAmount(Mathf.RoundToInt(damagePerHit * Random.Range(0.8f, 1.2f)));
                        hitted = true;
                    }
                    else if (spriteRenderer.sprite.name == "Gorillapunch_17" && hitted == true) { hitted = false; }
                }
            }

            else if (lookLeft.collider != null && LayerMask.LayerToName(lookLeft.collider.gameObject.layer) == "Player")
            {
                Debug.DrawLine(transform.position, new Vector3(transform.position.x - followRange, transform.position.y, transform.position.z), Color.green);
                Debug.DrawLine(transform.position, new Vector3(transform.position.x + followRange, transform.position.y, transform.position.z), Color.red);

                transform.localScale = new Vector3(1, 1, 1);
                if (!animator.GetBool("Attacking"))
                {
                    if (Mathf.Abs(GetComponent<Rigidbody2D>().velocity.x) < followSpeed) { GetComponent<Rigidbody2D>().AddForce(Vector3.left * followAccelerationForce * Time.deltaTime); }
                    animator.SetBool("Idling", false);
                    animator.SetBool("Walking", true);
                }
                else if (animator.GetBool("Attacking"))
                {
                    if (spriteRenderer.sprite.name == "Gorillapunch_16" && hitted == false)
                    {
                        GameObject.Find("Essentials/Player/Player body").GetComponent<PlayerStatus>().ReduceDrunknessByAmount(Mathf.RoundToInt(damagePerHit * Random.Range(0.8f, 1.2f)));
                        hitted = true;
                    }
                    else if (spriteRenderer.sprite.name == "Gorillapunch_17" && hitted == true) { hitted = false; }
                }
            }
            else
            {
                Debug.DrawLine(transform.position, new Vector3(transform.position.x - followRange, transform.position.y, transform.position.z), Color.red);
                Debug.DrawLine(transform.position, new Vector3(transform.position.x + followRange, transform.position.y, transform.position.z), Color.red);
                // Neither ray sees the player, so the gorilla idles unless the trigger script
                // still holds Attacking on.
                if (!animator.GetBool("Attacking"))
                {
                    animator.SetBool("Idling", true);
                    animator.SetBool("Walking", false);
                }
            }
        }
        // Counts down every frame, whether alive or dead.
        hurtCooldownTimer -= Time.deltaTime;
    }

    void StartDestroying()
    {
        InvokeRepeating("FadeAndDestroyObject", 0.2f, 0.2f);
    }

    void FadeAndDestroyObject()
    {
        // Each call every 0.2 s lowers alpha by 0.01, so a fully opaque gorilla takes about 100
        // calls (roughly 20 s) to vanish.
        if (spriteRenderer.material.color.a <= 0)
        {
            Destroy(gameObject);
        }
        else
        {
            Color myColor = spriteRenderer.material.color;
            myColor.a -= 0.01f;
            spriteRenderer.material.color = myColor;
        }
    }


    /// <summary>
    /// The attack trigger script checks this so that it stops changing animation flags after death.
    /// </summary>
    public bool GetDead()
    {
        return dead;
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.GetComponent<Rigidbody2D>() == null) return;
        // This is mass times relative speed squared. For example, mass 2 at speed 10 gives 200,
        // which deals (int)(30 / 12) = 2 damage.
        float impactPower = col.relativeVelocity.magnitude * col.gameObject.GetComponent<Rigidbody2D>().mass * Mathf.Pow(col.relativeVelocity.magnitude, 1);
        if (impactPower > 170 && hurtCooldownTimer < 0)
        {
            hurtCooldownTimer = hurtCooldownTime;
            health -= (int)((impactPower - 170) / 12);
            GameObject impactSound = Instantiate(hitDamageSound, transform.position, Quaternion.identity);
            impactSound.GetComponent<AudioSource>().volume = Mathf.Clamp(impactPower / 800, 0, 1);
            impactSound.GetComponent<AudioSource>().pitch *= Random.Range(0.9f, 1.1f);
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "sawBlade" && hurtCooldownTimer < 0)
        {
            hurtCooldownTimer = hurtCooldownTime;
            // The int overload of Random.Range excludes its maximum, so a blade takes 20 to 39.
            health -= Random.Range(20, 40);
        }
    }
}
