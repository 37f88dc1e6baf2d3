/*
 * Turns this object toward the mouse, or toward the world point hitPoint while onAir, and steers a
 * physics-driven head toward a third of the mouse angle. Update picks the head's facing by
 * flipping its x scale, shifts the neck joint anchor to match and stores a target angle that
 * FixedUpdate turns into torque. baseAngle is subtracted from both aim angles, and inversed
 * mirrors the aim against twice the z angle of playerRotation.
 */
using UnityEngine;

public class RotateToMouse : MonoBehaviour
{
    public bool onAir;
    public float baseAngle;
    public Vector3 hitPoint;
    public bool inversed;
    public Quaternion playerRotation;
    private float mouseLookAngle;
    public GameObject head;
    private Rigidbody2D headRB;
    public float headTurnForce = 10f;
    private float headTargetRotation;
    public GameObject playerBody;
    private WheelJoint2D neck;

    void Start()
    {
        headRB = head.GetComponent<Rigidbody2D>();
        neck = playerBody.GetComponent<WheelJoint2D>();
        onAir = false;
        inversed = false;
    }

    void Update()
    {
        Vector2 mouseDirection = Input.mousePosition - Camera.main.WorldToScreenPoint(transform.position);
        mouseLookAngle = Mathf.Atan2(mouseDirection.y, mouseDirection.x);

        // With the mouse to the right, the head faces right and targets a third of the angle, so
        // 30 degrees gives 10.
        if(mouseLookAngle < (Mathf.PI / 2f) && mouseLookAngle > -(Mathf.PI / 2f))
        {
            head.transform.localScale = new Vector3(1f, 1f, 1f);
            headTargetRotation = (mouseLookAngle * Mathf.Rad2Deg) / 3f;
            neck.connectedAnchor = new Vector2(0.03f, -0.43f);
        }
        else
        {
            head.transform.localScale = new Vector3(-1f, 1f, 1f);
            // With the mouse to the left, the angle is measured from the left: 135 degrees gives
            // -45 and a target of -15, while -135 gives -315, which wraps to 45 for a target of
            // 15.
            float eulerMouseLookAngle = (mouseLookAngle * Mathf.Rad2Deg) - 180f;
            headTargetRotation = (eulerMouseLookAngle > -180f ? eulerMouseLookAngle : eulerMouseLookAngle + 360f) / 3f;
            neck.connectedAnchor = new Vector2(-0.03f, -0.43f);
        }

        if (onAir)
        {
            Vector3 pos = hitPoint - transform.position;
            float angle = Mathf.Atan2(pos.y, pos.x) * Mathf.Rad2Deg - baseAngle;
            if (inversed)
            {
                Quaternion rotation = Quaternion.Inverse(Quaternion.AngleAxis(angle - playerRotation.eulerAngles.z * 2f - 6f, Vector3.forward));
                // Slerp clamps its factor to 1, so at normal frame times this snaps straight to
                // the target rotation.
                transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * 100000f);
            }
            else
            {
                Quaternion rotation = Quaternion.AngleAxis(angle, Vector3.forward);
                transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * 100000f);
            }
        }
        else
        {
            Vector3 objectPos = Camera.main.WorldToScreenPoint(transform.position);
            Vector3 pos = Input.mousePosition - objectPos;
            float angle = Mathf.Atan2(pos.y, pos.x) * Mathf.Rad2Deg - baseAngle;
            if (inversed)
            {
                transform.rotation = Quaternion.Inverse(Quaternion.AngleAxis(angle - playerRotation.eulerAngles.z * 2f, Vector3.forward));
            }
            else
            {
                transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
            }
        }
    }

    void FixedUpdate()
    {
        // The torque follows the gap to the target in the (-180, 180] range. A head at 350 degrees
        // reads as -10, so a target of 10 gives 10 * 20 = 200 at the default force.
        headRB.AddTorque(headTurnForce * (headTargetRotation - this.EulerToAtan(head.transform.eulerAngles.z)));
    }

    // Changes angle ranging from (-180,180] to [0,360)
    public float AtanToEuler(float angle)
    {
        return (angle >= 0 && angle <= 180f) ? angle : angle + 360f;
    }

    // Changes angle ranging from [0,360) to (-180, 180]
    public float EulerToAtan(float angle)
    {
        return (angle >= 0 && angle <= 180f) ? angle : angle - 360f;
    }
}
