/*
 * An enemy that sweeps a rotating sight ray around itself and, once the ray touches the
 * Player-tagged collider, runs a throw animation in which each of five release frames launches one
 * ammo piece on a ballistic arc aimed at the player. throwingStage counts the throws from 1 to 5,
 * and stage 6 is death. Stage 6 is reached either by finishing the fifth throw or by health
 * hitting zero. Death shrinks the collider toward a lying pose, then fades the sprite and destroys
 * the object. Health drops from hard impacts and saw blades under a shared half-second cooldown,
 * and it drives a scaled, colored health bar.
 */
using UnityEngine;

public class ThrowSkeletonController : MonoBehaviour
{
    public float destroyAfterSeconds = 3;
    public int health = 60;

    public float throwDistance;
    public GameObject ammoSpawn;
    public GameObject ammoStage1;
    public GameObject ammoStage2;
    public GameObject ammoStage3;
    public GameObject ammoStage4;
    public GameObject ammoStage5;
    public LayerMask targets;
    public GameObject throwSound;
    public GameObject healthBar;
    public GameObject deathSound;
    public GameObject hitDamageSound;

    /// <summary>
    /// Found by hierarchy path in Start, and every throw reads its position, so this object has to
    /// exist by then.
    /// </summary>
    GameObject player;
    SpriteRenderer healthSprite;
    /// <summary>
    /// This is a float copy of the starting health, so health / maxHealth divides in floating point
    /// instead of truncating to 0.
    /// </summary>
    float maxHealth;

    private Vector3 originalScale;
    private Animator animator;
    private SpriteRenderer spriteRenderer;

    /// <summary>
    /// Set when the sight ray touches the player and fed to the Animator's ThrowAmmo flag; each
    /// throw clears it again.
    /// </summary>
    private bool EnemyCanThrow;
    /// <summary>
    /// Which of the five throws comes next, with 6 meaning dead. It advances only while the
    /// matching release frame is showing.
    /// </summary>
    private int throwingStage;

    public float throwVelocityMagnitude;
    private Vector2 throwVelocity;
    public float targetHigher;
    public float targetRandomHeight;
    /// <summary>
    /// The aim formula uses this as the vertical acceleration. Because it is negative, the - 0.5 *
    /// g * t term adds lift.
    /// </summary>
    private float gravConstant = -9.81f;

    private float timeToTravel;
    private bool targetDirectionRight;
    /// <summary>
    /// Direction of the sight ray in radians, kept in [0, 2π) by the modulo below.
    /// </summary>
    private float eyeAngle;
    private RaycastHit2D hitObject;

    private BoxCollider2D collider;
    private bool isDead;

    private float hurtCooldownTime = 0.5f;
    /// <summary>
    /// Impacts and saw blades share this timer. A hit counts only while it is below zero, and each
    /// counted hit resets it to 0.5 s. Starting at 0.5 also ignores hits during the first half
    /// second.
    /// </summary>
    private float hurtCooldownTimer = 0.5f;
    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.Find("Essentials/Player/Player body");
        animator = GetComponent<Animator>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        EnemyCanThrow = false;
        throwingStage = 1;
        originalScale = transform.localScale;
        collider = GetComponent<BoxCollider2D>();
        maxHealth = health;
        healthSprite = healthBar.GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        if (health <= 0) { health = 0; }
        // The bar is 2 units wide at full health, so 30 of 60 gives a width of 1.
        healthBar.transform.localScale = new Vector3(Mathf.Max(0, (health / maxHealth) * 2), 0.15f, 1);
        // Above half health, green stays at 1 and red rises as health falls, so 45 of 60 gives red
        // 0.5. At or below half, red is 1 and green falls, so 15 of 60 gives green 0.5.
        healthSprite.color = health > 0.5 * maxHealth ? new Vector4(Mathf.Min(1, (maxHealth - health) / (maxHealth / 2)), 1, 0, 1) : new Vector4(1, Mathf.Max(0, health / (maxHealth / 2)), 0, 1);

        // The ray turns 3.5π rad per second, a full sweep about every 0.57 s, so it checks a
        // different direction each frame instead of aiming at the player.
        eyeAngle += 0.35f * 10 * Mathf.PI * Time.deltaTime;
        eyeAngle = eyeAngle % (2 * Mathf.PI);

        // Only the first hit on the targets mask is tested, so anything on that mask between the
        // skeleton and the player blocks detection.
        hitObject = Physics2D.Raycast(transform.position + 0.4f * transform.up, new Vector2(Mathf.Cos(eyeAngle), Mathf.Sin(eyeAngle)), throwDistance, targets);
        if (hitObject.collider != null && hitObject.collider.tag == "Player")
        {
            EnemyCanThrow = true;
        }
        Debug.DrawRay(transform.position + 0.8f * transform.up + 0.4f * transform.right, new Vector2(Mathf.Cos(eyeAngle), Mathf.Sin(eyeAngle)) * throwDistance, Color.red);

        // Mirrors the skeleton horizontally whenever the latest throw went to the right.
        if (targetDirectionRight)
            transform.localScale = Vector3.Scale(originalScale, new Vector3(-1, 1, 1));
        else
            transform.localScale = originalScale;

        animator.SetBool("ThrowAmmo", EnemyCanThrow);

        // Zero health jumps straight to the death stage, so none of the remaining throws fire.
        if (health <= 0) { throwingStage = 6; }
        #region Animacion
        // A release frame fires only when the stage matches, so a frame shown across several
        // Updates still throws once. The five blocks differ only in ammo prefab, spin range and
        // the stage they set.
        if (spriteRenderer.sprite.name == "SkeletonThrowThrow1_16" && throwingStage == 1)
        {
            targetDirectionRight = player.transform.position.x > ammoSpawn.transform.position.x;

            // Flight time is the straight-line distance over throwVelocityMagnitude. For example,
            // with dx 6, dy 0 and speed 3, t = 2, vx = 3 and vy = 0 + 0.5 * 9.81 * 2 = 9.81. The
            // height then returns to 0 at t = 2 under gravConstant.
            timeToTravel = (Mathf.Sqrt(
                    Mathf.Pow(player.transform.position.x - ammoSpawn.transform.position.x, 2) +
                    Mathf.Pow(player.transform.position.y - ammoSpawn.transform.position.y, 2)) / throwVelocityMagnitude);
            throwVelocity = new Vector2((player.transform.position.x - ammoSpawn.transform.position.x) / timeToTravel,
                (player.transform.position.y - ammoSpawn.transform.position.y) / timeToTravel - 0.5f * gravConstant * timeToTravel);


            GameObject thrown = Instantiate(ammoStage1, ammoSpawn.transform.position, ammoSpawn.transform.rotation);
            // Random spin of up to 800 degrees per second, negative (clockwise) when throwing to
            // the right.
            thrown.GetComponent<Rigidbody2D>().angularVelocity = (targetDirectionRight ? -800 : 800) * Random.value;
            thrown.GetComponent<Rigidbody2D>().velocity = throwVelocity;

            throwSound.GetComponent<AudioSource>().Play();

            EnemyCanThrow = false;
            throwingStage++;
        }
        if (spriteRenderer.sprite.name == "SkeletonThrowThrow2_16" && throwingStage == 2)
        {
            targetDirectionRight = player.transform.position.x > ammoSpawn.transform.position.x;

            timeToTravel = (Mathf.Sqrt(
                    Mathf.Pow(player.transform.position.x - ammoSpawn.transform.position.x, 2) +
                    Mathf.Pow(player.transform.position.y - ammoSpawn.transform.position.y, 2)) / throwVelocityMagnitude);
            throwVelocity = new Vector2((player.transform.position.x - ammoSpawn.transform.position.x) / timeToTravel,
                (player.transform.position.y - ammoSpawn.transform.position.y) / timeToTravel - 0.5f * gravConstant * timeToTravel);


            GameObject thrown = Instantiate(ammoStage2, ammoSpawn.transform.position, ammoSpawn.transform.rotation);
            thrown.GetComponent<Rigidbody2D>().angularVelocity = (targetDirectionRight ? -1000 : 1000) * Random.value;
            thrown.GetComponent<Rigidbody2D>().velocity = throwVelocity;

            throwSound.GetComponent<AudioSource>().Play();

            EnemyCanThrow = false;
            throwingStage++;
        }
        if (spriteRenderer.sprite.name == "SkeletonThrowThrow3_16" && throwingStage == 3)
        {
            targetDirectionRight = player.transform.position.x > ammoSpawn.transform.position.x;

            timeToTravel = (Mathf.Sqrt(
                    Mathf.Pow(player.transform.position.x - ammoSpawn.transform.position.x, 2) +
                    Mathf.Pow(player.transform.position.y - ammoSpawn.transform.position.y, 2)) / throwVelocityMagnitude);
            throwVelocity = new Vector2((player.transform.position.x - ammoSpawn.transform.position.x) / timeToTravel,
                (player.transform.position.y - ammoSpawn.transform.position.y) / timeToTravel - 0.5f * gravConstant * timeToTravel);


            GameObject thrown = Instantiate(ammoStage3, ammoSpawn.transform.position, ammoSpawn.transform.rotation);
            thrown.GetComponent<Rigidbody2D>().angularVelocity = (targetDirectionRight ? -600 : 600) * Random.value;
            thrown.GetComponent<Rigidbody2D>().velocity = throwVelocity;

            throwSound.GetComponent<AudioSource>().Play();

            EnemyCanThrow = false;
            throwingStage++;
        }
        if (spriteRenderer.sprite.name == "SkeletonThrowThrow4_16" && throwingStage == 4)
        {
            targetDirectionRight = player.transform.position.x > ammoSpawn.transform.position.x;

            timeToTravel = (Mathf.Sqrt(
                    Mathf.Pow(player.transform.position.x - ammoSpawn.transform.position.x, 2) +
                    Mathf.Pow(player.transform.position.y - ammoSpawn.transform.position.y, 2)) / throwVelocityMagnitude);
            throwVelocity = new Vector2((player.transform.position.x - ammoSpawn.transform.position.x) / timeToTravel,
                (player.transform.position.y - ammoSpawn.transform.position.y) / timeToTravel - 0.5f * gravConstant * timeToTravel);


            GameObject thrown = Instantiate(ammoStage4, ammoSpawn.transform.position, ammoSpawn.transform.rotation);
            thrown.GetComponent<Rigidbody2D>().angularVelocity = (targetDirectionRight ? -800 : 800) * Random.value;
            thrown.GetComponent<Rigidbody2D>().velocity = throwVelocity;

            throwSound.GetComponent<AudioSource>().Play();

            EnemyCanThrow = false;
            throwingStage++;
        }
        if (spriteRenderer.sprite.name == "SkeletonThrowThrow5_16" && throwingStage == 5)
        {
            targetDirectionRight = player.transform.position.x > ammoSpawn.transform.position.x;

            timeToTravel = (Mathf.Sqrt(
                    Mathf.Pow(player.transform.position.x - ammoSpawn.transform.position.x, 2) +
                    Mathf.Pow(player.transform.position.y - ammoSpawn.transform.position.y, 2)) / throwVelocityMagnitude);
            throwVelocity = new Vector2((player.transform.position.x - ammoSpawn.transform.position.x) / timeToTravel,
                (player.transform.position.y - ammoSpawn.transform.position.y) / timeToTravel - 0.5f * gravConstant * timeToTravel);


            GameObject thrown = Instantiate(ammoStage5, ammoSpawn.transform.position, ammoSpawn.transform.rotation);
            thrown.GetComponent<Rigidbody2D>().angularVelocity = (targetDirectionRight ? -400 : 400) * Random.value;
            thrown.GetComponent<Rigidbody2D>().velocity = throwVelocity;

            throwSound.GetComponent<AudioSource>().Play();

            EnemyCanThrow = false;
            // The fifth throw ends the sequence by moving straight into the death stage.
            throwingStage = 6;
        }

        if (throwingStage == 6)
        {
            animator.SetBool("Dead", true);

            // isDead makes the death sound and health reset run once. Health is zeroed so the bar
            // empties even when death came from finishing the throws.
            if (!isDead)
            {
                Instantiate(deathSound, transform.position, Quaternion.identity);
                health = 0;
                isDead = true;
            }

            Vector2 currentColliderSize = collider.size;
            Vector2 currentColliderOffset = collider.offset;

            // Each frame moves the box 2 * deltaTime of the remaining way toward 2.45 by 0.55 at
            // offset (0, -1.66), so it approaches that shape gradually.
            currentColliderSize.x = Mathf.Lerp(collider.size.x, 2.45f, Time.deltaTime * 2);
            currentColliderSize.y = Mathf.Lerp(collider.size.y, 0.55f, Time.deltaTime * 2);
            currentColliderOffset.x = Mathf.Lerp(collider.offset.x, 0, Time.deltaTime * 2);
            currentColliderOffset.y = Mathf.Lerp(collider.offset.y, -1.66f, Time.deltaTime * 2);

            collider.size = currentColliderSize;
            collider.offset = currentColliderOffset;


            // This check keeps the removal from being rescheduled every frame while the last death
            // frame is shown, and again after fading has begun.
            if (spriteRenderer.sprite.name == "SkeletonThrowingDeath_24" && !IsInvoking("StartDestroying") && !IsInvoking("FadeAndDestroyObject"))
            {
                Invoke("StartDestroying", destroyAfterSeconds);
            }
        }
        // Counts down every frame, whether alive or dead.
        hurtCooldownTimer -= Time.deltaTime;
        #endregion Animacion
    }

    void StartDestroying()
    {
        // Fading begins destroyAfterSeconds after the last death frame appears and steps every 0.2
        // s.
        InvokeRepeating("FadeAndDestroyObject", 0.2f, 0.2f);
    }

    void FadeAndDestroyObject()
    {
        // Each call lowers alpha by 0.01, so from full opacity it takes about 100 calls, roughly
        // 20 s, before the object is destroyed.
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

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        // Shows the sight-ray length as a circle in the editor.
        Gizmos.DrawWireSphere(transform.position, throwDistance);
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        // Bodies without a Rigidbody2D never hurt the skeleton.
        if (col.gameObject.GetComponent<Rigidbody2D>() == null) return;
        // This is mass times relative speed squared. For example, mass 2 at speed 10 gives 200,
        // which deals (int)(60 / 9) = 6 damage at volume 0.25.
        float impactPower = col.relativeVelocity.magnitude * col.gameObject.GetComponent<Rigidbody2D>().mass * Mathf.Pow(col.relativeVelocity.magnitude, 1);
        if (impactPower > 140 && hurtCooldownTimer < 0)
        {
            hurtCooldownTimer = hurtCooldownTime;
            health -= (int)((impactPower - 140) / 9);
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
