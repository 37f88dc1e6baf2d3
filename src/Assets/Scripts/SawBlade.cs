/*
 * Swings a blade along a circle of radius 4.2 around a centre 3.7 units in front of bladeHole,
 * tilted by sawTiltAngle. It spins the blade and enables the damage collider only on the part of
 * the swing nearest the hole. A swing starts when activateSaw, setBladeAngle(0) and setSfxReady
 * are called together, as SawBladeActivation does once coolDownTimer passes coolDown. The angle
 * then falls at circleSpeed radians per second until it passes -pi, which ends the swing and
 * restarts the cooldown count.
 */
using UnityEngine;

public class SawBlade : MonoBehaviour
{
    public AudioClip clip;
    public Transform trigger;
    public Transform bladeHole;
    public Transform sawMidPoint;
    public GameObject damageCollider;
    private float maxRotSpeed = -2f;
    private float minRotSpeed;
    public float circleSpeed;
    private float startAngle;
    private float bladeAngle;
    private float radius = 4.2f;
    private float offSetDist = 3.7f;
    private Vector3 midPoint;
    private Vector3 offSet;
    public float sawTiltAngle;
    public float coolDown;
    public float coolDownTimer;
    private AudioSource sfx;
    private bool sfxPlaying = false;
    public bool continuousSpin;

    private bool sawActivated = false;
    // Start is called before the first frame update
    void Start()
    {
        sawMidPoint.eulerAngles = new Vector3(sawTiltAngle, 0f, 0f);

        transform.eulerAngles = new Vector3(90f + sawTiltAngle, 0f, 0f);

        offSet = sawMidPoint.forward * offSetDist;
        midPoint = bladeHole.position + offSet;

        bladeAngle = startAngle;

        transform.position = midPoint + radius * (Mathf.Sin(bladeAngle) * sawMidPoint.forward + Mathf.Cos(bladeAngle) * sawMidPoint.right);

        sfx = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        if (sawActivated)
        {

            if (!sfxPlaying)
            {
                sfx.PlayOneShot(clip);
                sfxPlaying = true;
            }

            bladeAngle -= circleSpeed * Time.deltaTime;
            // keep the angle within one full turn (radians)
            bladeAngle = bladeAngle % (2f * Mathf.PI);

            transform.position = midPoint + radius * (Mathf.Sin(bladeAngle) * sawMidPoint.forward + Mathf.Cos(bladeAngle) * sawMidPoint.right);
            // With minRotSpeed at 0, this turns the blade by 2 * bladeAngle degrees this frame,
            // for example about -3.1 at -pi/2.
            transform.Rotate(Vector3.forward * (minRotSpeed - maxRotSpeed * bladeAngle));

            damageCollider.transform.position = transform.position;

            // This covers -45 to -135 degrees. At -pi/2 the blade sits at midPoint minus 4.2
            // forward, which is 0.5 units past bladeHole on the far side.
            if (bladeAngle < -Mathf.PI / 4f && bladeAngle > -3f * Mathf.PI / 4f)
            {
                damageCollider.SetActive(true);
            }
            else
            {
                damageCollider.SetActive(false);
            }
        }
        
        // This is checked even when idle, so the blade stays stopped at its last angle below -pi;
        // circleSpeed must be positive for the angle to get there.
        if(bladeAngle < -Mathf.PI)
        {
            sawActivated = false;
        }

        if (!sawActivated)
        {
            coolDownTimer += Time.deltaTime;
        }
    }

    public void activateSaw()
    {
        sawActivated = true;
    }

    public void setBladeAngle(float angle)
    {
        bladeAngle = angle;
    }

    public void setSfxReady()
    {
        sfxPlaying = false;
    }
}
