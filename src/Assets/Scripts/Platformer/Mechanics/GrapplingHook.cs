/*
 * Fires a hook toward the mouse, attaches to a physics body on one of three named layers through a
 * SpringJoint2D, lets W and S change the rope length, and drops the rope when the left button is
 * released. Each frame, Update first adjusts the joint length, then advances a shot in flight by
 * raycasting over a growing distance, then, while the button is held and attached, keeps the line
 * and hook on the anchor and wears down breakable platforms. RotateToMouse shares state through
 * onAir, hitPoint and inversed, and onAir gates the rope controls. Start must run first so the
 * joint and line begin disabled and the hook's resting local pose is saved for each reset.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GrapplingHook : MonoBehaviour
{
    /// <summary>
    /// Current reach of a shot in flight, grown by hookSpeed each frame and set back to 0 on firing
    /// and on a miss.
    /// </summary>
    public float distance;
    public float maxDistance = 15;
    public float hookSpeed;
    public float step; //step of joint spring cut for player

    public LayerMask mask;
    public LineRenderer line;
    public RotateToMouse rtm;
    public GameObject hook;
    public GameObject dummyHook;

    /// <summary>
    /// World-space anchor, recomputed each held frame from the connected body so it follows a
    /// moving body; it stays (0,0) until the first attachment.
    /// </summary>
    private Vector2 worldAnchorPoints;
    /// <summary>
    /// Unit vector from the player to the hit point; only its y is read by the rope-length
    /// formulas. It starts pointing right, so y begins at 0.
    /// </summary>
    private Vector3 dirUnitVector = new Vector3(1, 0, 0);
    private Vector3 direction;
    private Vector3 hookStartPos;
    private SpringJoint2D joint;
    private Vector3 targetPosition;
    private RaycastHit2D hit;
    /// <summary>
    /// Resting local pose, captured in Start and restored on every detach.
    /// </summary>
    private Vector2 hookOriginalPosition;
    private Quaternion hookOriginalRotation;

    /// <summary>
    /// True while a fired hook is still travelling and has not hit a body.
    /// </summary>
    private bool hookShotButNotHit;
    private bool hookHitSomething;


    // Start is called before the first frame update
    void Start()
    {
        joint = GetComponent<SpringJoint2D>();
        joint.enabled = false;
        line.enabled = false;
        hookOriginalPosition = hook.transform.localPosition;
        hookOriginalRotation = hook.transform.localRotation;
    }

    // Update is called once per frame
    void Update()
    {
        // Hook physics system
        if ((Input.GetKey(KeyCode.W)) && !(Input.GetKey(KeyCode.S)) && rtm.onAir)
        {
            joint.distance -= step;
        }
        else if ((Input.GetKey(KeyCode.S)) && !(Input.GetKey(KeyCode.W)) && rtm.onAir)
        {
            // Sets the length to the real distance, minus a bit when the anchor lies below. At
            // distance 5 with y = -0.5 this gives 5 + 1.3 * -0.5 = 4.35; for y >= 0 the Min term
            // is 0, so all slack is released.
            joint.distance = Vector2.Distance(transform.position, worldAnchorPoints) + 1.3f * Mathf.Min(0, dirUnitVector.y);
        }
        else if (!(Input.GetKey(KeyCode.S)) && !(Input.GetKey(KeyCode.S)) && rtm.onAir)
        {
            // With no key, the length can only shrink. At distance 6 with y = 1 the cap is 6 - 0.9
            // * 0.1 = 5.91; for any y <= 0.7 it is 6 - 0.36.
            joint.distance = Mathf.Min(joint.distance, Vector2.Distance(transform.position, worldAnchorPoints) - 0.9f * (1.1f - Mathf.Max(0.7f, dirUnitVector.y)));
        }

        // Reeling in until the length reaches zero or below counts as arriving, so the hook
        // detaches and its pose is restored.
        if (joint.distance <= 0 && rtm.onAir)
        {
            joint.enabled = false;
            line.enabled = false;
            rtm.onAir = false;
            hook.transform.localPosition = hookOriginalPosition;
            hook.transform.localRotation = hookOriginalRotation;
        }

        // The length cap is applied every frame, whether or not the hook is attached.
        joint.distance = Mathf.Min(joint.distance, maxDistance);

        // Hook shot system

        if (Input.GetMouseButtonDown(0))
        {
            hookShotButNotHit = true;
            line.enabled = true;
            distance = 0;
            targetPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Setting z to zero keeps the camera depth out of the 2D aim direction.
            targetPosition.z = 0;
            direction = (targetPosition - transform.position).normalized;
            hookStartPos = transform.position;
        }

        if (hookShotButNotHit)
        {
            // With hookSpeed 1 and maxDistance 15, the shot reaches the cap on its 15th frame and
            // ends in that same frame.
            distance = Mathf.Min(maxDistance, distance + hookSpeed);
            direction = (targetPosition - transform.position).normalized;
            hit = Physics2D.Raycast(transform.position, direction, distance, mask);


            line.SetPosition(0, transform.position);
            line.SetPosition(1, transform.position + distance * direction);

            if (distance >= maxDistance)
            {
                line.enabled = false;
                distance = 0;
                hookShotButNotHit = false;
            }

            // Any collider with a Rigidbody2D stops the shot, but only the three Hookable layer
            // names attach the joint.
            if (hit.collider != null && hit.collider.gameObject.GetComponent<Rigidbody2D>() != null)
            {
                hookShotButNotHit = false;
                if (LayerMask.LayerToName(hit.collider.gameObject.layer) == "Hookable" || LayerMask.LayerToName(hit.collider.gameObject.layer) == "HookableDraggable" || LayerMask.LayerToName(hit.collider.gameObject.layer) == "HookableBreakable")
                {
                    joint.enabled = true;
                    joint.connectedBody = hit.collider.gameObject.GetComponent<Rigidbody2D>();
                    // The anchor is stored in the body's local space so it moves with the body; it
                    // is turned back into world space further down.
                    Vector3 localAnchor = hit.collider.transform.InverseTransformPoint(hit.point);
                    joint.connectedAnchor = new Vector2(localAnchor.x, localAnchor.y);
                    joint.distance = Vector2.Distance(transform.position, hit.point);
                    line.enabled = true;

                    line.SetPosition(0, transform.position);
                    line.SetPosition(1, hit.point);

                    line.GetComponent<RopeRatio>().grapPosition = hit.point;

                    rtm.onAir = true;
                }
            }

        }

        // Hook targeting system

        if (Input.GetMouseButton(0) && hit.collider != null && hit.collider.gameObject.GetComponent<Rigidbody2D>() != null && rtm.onAir)
        {
            // The hit field keeps the last raycast result, so this block runs again every frame
            // the button is held while attached.
            if (LayerMask.LayerToName(hit.collider.gameObject.layer) == "Hookable" || LayerMask.LayerToName(hit.collider.gameObject.layer) == "HookableDraggable" || LayerMask.LayerToName(hit.collider.gameObject.layer) == "HookableBreakable")
            {

                line.SetPosition(0, transform.position);

                worldAnchorPoints = joint.connectedBody.transform.TransformPoint(new Vector3(joint.connectedAnchor.x, joint.connectedAnchor.y));
                hook.transform.position = worldAnchorPoints;
                rtm.hitPoint = worldAnchorPoints;
                hook.SetActive(true);
                dummyHook.SetActive(false);
                line.SetPosition(1, hook.transform.position);

                Vector3 diff = new Vector3(hit.point.x, hit.point.y) - transform.position;
                // When the anchor is straight above the player, this gives 90 - 270 = -180
                // degrees.
                float rotation_z = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg - 270;
                dirUnitVector = diff.normalized;

                if (rtm.inversed)
                {
                    Quaternion targetRotation = Quaternion.Inverse(Quaternion.AngleAxis(rotation_z - transform.rotation.eulerAngles.z * 2, Vector3.forward));
                    // Time.deltaTime * 10000 is far above 1 at normal frame rates, and Slerp
                    // clamps t, so the hook turns straight to targetRotation.
                    hook.transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * 10000);

                }
                else
                {
                    Quaternion targetRotation = Quaternion.AngleAxis(rotation_z, Vector3.forward);
                    hook.transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * 10000);
                }

                if (LayerMask.LayerToName(hit.collider.gameObject.layer) == "HookableBreakable")
                {
                    if (hit.collider.gameObject.GetComponent<BreakablePlatform>() != null)
                    {
                        // Health falls by 1 per second of hanging. A platform with health 3 gives
                        // way after about 3 seconds, and the rope then detaches just as on
                        // release.
                        hit.collider.gameObject.GetComponent<BreakablePlatform>().health -= 1 * Time.deltaTime;
                        if (hit.collider.gameObject.GetComponent<BreakablePlatform>().health <= 0)
                        {
                            joint.enabled = false;
                            line.enabled = false;
                            rtm.onAir = false;
                            hook.transform.localPosition = hookOriginalPosition;
                            hook.transform.localRotation = hookOriginalRotation;
                            hook.SetActive(false);
                            dummyHook.SetActive(true);
                        }
                    }

                    if (hit.collider.gameObject.GetComponent<RespawningBreakablePlatform>() != null)
                    {

                        hit.collider.gameObject.GetComponent<RespawningBreakablePlatform>().health -= 1 * Time.deltaTime;
                        if (hit.collider.gameObject.GetComponent<RespawningBreakablePlatform>().health <= 0)
                        {
                            joint.enabled = false;
                            line.enabled = false;
                            rtm.onAir = false;
                            hook.transform.localPosition = hookOriginalPosition;
                            hook.transform.localRotation = hookOriginalRotation;
                            hook.SetActive(false);
                            dummyHook.SetActive(true);
                        }
                    }
                }
            }
        }

        // Each frame the button is up, the rope is cleared and the dummy hook is shown again in
        // place of the live hook.
        if (!Input.GetMouseButton(0))
        {
            joint.enabled = false;
            line.enabled = false;
            rtm.onAir = false;
            hook.transform.localPosition = hookOriginalPosition;
            hook.transform.localRotation = hookOriginalRotation;
            hook.SetActive(false);
            dummyHook.SetActive(true);
        }

    }
}
