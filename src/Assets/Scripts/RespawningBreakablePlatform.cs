/*
 * Keeps a health value that drains while a Player-tagged body touches the platform and slowly
 * regenerates. At zero, it swaps the intact platform for two loose physics pieces pushed apart,
 * plays a sound and restores everything after reSpawnTimeInSeconds. Contact makes the platform
 * shake, and so does setVibraStatus(true) if a caller repeats it every frame; the shake speeds up
 * as health falls. Start must record the part poses and the platform's rest rotation and position
 * before anything moves them, since ReSpawn and the shake both reset to those values.
 */
using UnityEngine;

public class RespawningBreakablePlatform : MonoBehaviour
{
    public GameObject breakablePlatform;
    public GameObject brokenPlatformPart1;
    public GameObject brokenPlatformPart2;
    public GameObject soundEffect;
    public float reSpawnTimeInSeconds = 5;

    private Vector2 brokenPlatformPart1OriginalPos;
    private Vector2 brokenPlatformPart2OriginalPos;
    private Quaternion brokenPlatformPart1OriginalRot;
    private Quaternion brokenPlatformPart2OriginalRot;

    public float health = 100f;
    private float originalHealth;
    public float brokenPlatformTorque = 1f;
    public float brokenPlatformForce = 1f;

    private Vector3 originalEulerAng;
    private bool broken;
    private bool vibratingOnHook = false;
    private float vibraAmount = 0f;
    private float vibraAngle = 0f;
    private Vector3 originalPos;

    void Start()
    {
        // The pieces stay hidden until a break, and their scene poses are stored so ReSpawn can
        // undo wherever physics threw them.
        brokenPlatformPart1.SetActive(false);
        brokenPlatformPart2.SetActive(false);

        brokenPlatformPart1OriginalPos = brokenPlatformPart1.transform.position;
        brokenPlatformPart2OriginalPos = brokenPlatformPart2.transform.position;

        brokenPlatformPart1OriginalRot = brokenPlatformPart1.transform.rotation;
        brokenPlatformPart2OriginalRot = brokenPlatformPart2.transform.rotation;

        broken = false;

        originalHealth = health;

        originalEulerAng = transform.eulerAngles;

        originalPos = transform.position;
    }

    void Update()
    {
        // The broken flag makes this block run once per break, so the sound and push aren't
        // repeated while health stays at or below zero.
        if (health <= 0 && broken == false)
        {
            breakablePlatform.SetActive(false);

            soundEffect.GetComponent<AudioSource>().Play();

            brokenPlatformPart1.SetActive(true);
            brokenPlatformPart2.SetActive(true);

            // Pieces are kinematic while idle; clearing that lets gravity and the push move them,
            // and the opposite torque and force signs send part 1 left and part 2 right.
            brokenPlatformPart1.GetComponent<Rigidbody2D>().isKinematic = false;
            brokenPlatformPart1.GetComponent<Rigidbody2D>().AddTorque(-brokenPlatformTorque * Time.deltaTime);
            brokenPlatformPart1.GetComponent<Rigidbody2D>().AddForce(Vector2.left * brokenPlatformForce * Time.deltaTime);

            brokenPlatformPart2.GetComponent<Rigidbody2D>().isKinematic = false;
            brokenPlatformPart2.GetComponent<Rigidbody2D>().AddTorque(brokenPlatformTorque * Time.deltaTime);
            brokenPlatformPart2.GetComponent<Rigidbody2D>().AddForce(Vector2.right * brokenPlatformForce * Time.deltaTime);

            broken = true;
        }

        if (broken)
        {
            // This is scheduled on every frame while broken; the first call to fire restores the
            // platform and clears broken, which ends the scheduling.
            Invoke("ReSpawn", reSpawnTimeInSeconds);
        }

        // Health regenerates 0.3 per second up to originalHealth. Player contact drains 1.3 per
        // second, so the net loss is about 1 per second and a full 100 lasts roughly 100 seconds
        // of standing.
        health = Mathf.Min(health + 0.3f * Time.deltaTime, originalHealth);
        
        if (vibratingOnHook)
        {
            // Shake speed factor: with originalHealth 100 and health 50 it is 100 / 50.1, about 2;
            // health 5 gives about 19.6, which clamps to 10. The 0.1 keeps the divisor nonzero at
            // health 0.
            vibraAmount = Mathf.Clamp(originalHealth / (health + 0.1f), 1f, 10f);
            vibraAngle = vibraAngle + 10f * vibraAmount * Time.deltaTime;
            vibraAngle = vibraAngle % (2f * Mathf.PI);
            // The offsets are added to the rest pose from Start rather than the current pose, so
            // the roll stays within 1.5 degrees and the bob within 0.08 times the vertical scale
            // without drifting.
            transform.eulerAngles = originalEulerAng + new Vector3(0f, 0f, 1.5f * Mathf.Sin(vibraAngle));
            transform.position = originalPos + new Vector3(0f, 0.08f * transform.lossyScale.y * Mathf.Sin(vibraAngle * 0.8f), 0f);
        }

        vibratingOnHook = false;
    }

    void ReSpawn()
    {
        brokenPlatformPart1.transform.position = brokenPlatformPart1OriginalPos;
        brokenPlatformPart1.transform.rotation = brokenPlatformPart1OriginalRot;
        brokenPlatformPart1.GetComponent<Rigidbody2D>().isKinematic = true;

        brokenPlatformPart2.transform.position = brokenPlatformPart2OriginalPos;
        brokenPlatformPart2.transform.rotation = brokenPlatformPart2OriginalRot;
        brokenPlatformPart2.GetComponent<Rigidbody2D>().isKinematic = true;

        brokenPlatformPart1.SetActive(false);
        brokenPlatformPart2.SetActive(false);

        breakablePlatform.SetActive(true);

        health = originalHealth;

        broken = false;
    }

    private void OnCollisionEnter2D(Collision2D collider)
    {
        if (collider.gameObject.tag == "Player")
        {
            health -= 1.3f * Time.deltaTime;
        }
    }

    private void OnCollisionStay2D(Collision2D collider)
    {
        if(collider.gameObject.tag == "Player") {
            vibraAmount = Mathf.Clamp(originalHealth / (health + 0.1f), 1f, 10f);
            vibraAngle = vibraAngle + 10f * vibraAmount * Time.deltaTime;
            vibraAngle = vibraAngle % (2f * Mathf.PI);
            transform.eulerAngles = originalEulerAng + new Vector3(0f, 0f, 1.5f * Mathf.Sin(vibraAngle));
            transform.position = originalPos + new Vector3(0f, 0.08f * transform.lossyScale.y * Mathf.Sin(vibraAngle * 0.8f), 0f);
            health -= 1.3f * Time.deltaTime;
        }
    }

    public void setVibraStatus(bool status)
    {
        vibratingOnHook = status;
    }
}
