using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GrapplingHookV2 : MonoBehaviour
{
    public float maxDistance = 100f;                                // Maximum distance that a hook can travel
    public float hookSpeed = 1f;                                    // Speed of the hook slow down for faster hooks
    public float distance;                                          // Distance between the player and the hook
    public float step = 0.1f;                                       // Step by which the rope ascends or descends
    public LayerMask mask;                                          // Layer mask for hookable objects
    public LayerMask breakHookMask;                                 // Layer mask for rope snapper objects
    public GameObject ropeAnchorPrefab;                             // Prefab of the rope anchor that is used for the rope and normal hooking

    private SavingAndLoading sl = new SavingAndLoading();           // Instance of the script for saving and loading settings that have been changed in the options menu

    private GameObject effects;                                     // The effects object in the scene that holds the sound and particle effects controller
    private List<GameObject> ropeAnchors;                           // List for the rope anchor game objects that are used for wrapping the rope around colliders
    private SpringJoint2D joint;                                    // Spring joint that is used for the swinging mechanic
    private RotateToMouse rtm;                                      // RotateToMouse script for the hook animations
    private GameObject hand;                                        // Hand game object of the player
    private GameObject dummyHook;                                   // Dummy prefab that is visible in the hand of the player in the initial state
    private string colliderLayer;                                   // Layer name of the object that the hook has collided with
    private GameObject firstHookedObject;                           // First object that the hook is attached to
    private Vector3 dirUnitVector;                                  // Direction unit vector of the distance between the player and the last anchor
    private GameObject immersiveHookStartAnchor;                    // Rope anchor used specifically for the "Immersive" hook
    private bool hookShot;                                          // Flag that exists if the hook has been shot
    private bool hookingSoundPlayed;                                // Flag that indicates whether the shooting sound has been played or not

    private KeyCode ascendRopeKey;                                  // Key for ascending rope
    private KeyCode descendRopeKey;                                 // Key for descending rope

    private void Start()
    {
        effects = GameObject.Find("Essentials/Effects");
        ropeAnchors = new List<GameObject>();
        joint = GetComponent<SpringJoint2D>();
        joint.enabled = false;
        rtm = GameObject.Find("Essentials/Player/Player body/Hand").GetComponent<RotateToMouse>();
        hand = GameObject.Find("Essentials/Player/Player body/Hand");
        dummyHook = GameObject.Find("Essentials/Player/Player body/Hand/DummyHook");
        colliderLayer = string.Empty;
        dirUnitVector = new Vector3(1, 0, 0);
        // A single physics-free anchor is created once and reused as the visible hook tip during
        // every shot.
        immersiveHookStartAnchor = Instantiate(ropeAnchorPrefab, transform.position, Quaternion.Euler(1, 1, hand.transform.eulerAngles.z));
        immersiveHookStartAnchor.GetComponent<SpriteRenderer>().enabled = true;
        immersiveHookStartAnchor.GetComponent<CircleCollider2D>().enabled = false;
        // The joint is removed before the Rigidbody2D it depends on.
        Destroy(immersiveHookStartAnchor.GetComponent<SpringJoint2D>());
        Destroy(immersiveHookStartAnchor.GetComponent<Rigidbody2D>());
        immersiveHookStartAnchor.SetActive(false);
        hookShot = false;
        hookingSoundPlayed = false;
        // Keys are read once, so a later change in the options takes effect only after this object
        // restarts.
        ascendRopeKey = sl.GetRopeAscendKey();
        descendRopeKey = sl.GetRopeDescendKey();
    }

    private void FixedUpdate()
    {
        // hookShot stays true after any hit or miss until the button is released. Holding the
        // button therefore never fires a second shot.
        if (Input.GetMouseButton(0) && ropeAnchors.Count == 0 && !hookShot)
            shootFirstAnchor();

        // This runs on every fixed step while the button is up, so breakHook must tolerate being
        // called repeatedly.
        if (!Input.GetMouseButton(0))
        {
            breakHook();
            hookShot = false;
            distance = 0;
        }

        // colliderLayer is set only when a hook lands and is cleared by breakHook, which selects
        // the wrapping or dragging mechanic. When it is empty, neither runs.
        if (colliderLayer.Equals("Hookable") || colliderLayer.Equals("HookableBreakable"))
        {
            wrappableHook();
            if (colliderLayer.Equals("HookableBreakable"))
                wrappableHookBreakableAdditions();
            checkHookBreakers();
        }
        else if (colliderLayer.Equals("HookableDraggable"))
        {
            normalHook();
            checkHookBreakers();
        }
    }

    /*
        This method is used to shoot the first anchor when the player is not currently
        hooked, that is, when this object is not attached to another object
    */
    private void shootFirstAnchor()
    {
        var Point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Vector3 mousePosition = new Vector3(Point.x, Point.y, 0);
        var dir = (mousePosition - gameObject.transform.position).normalized;
        dummyHook.SetActive(false);

        // The hook grows by hookSpeed per fixed step. With the defaults of 1 and 100 it takes 100
        // steps, or 2 s at 50 steps per second, before it counts as a miss.
        distance = Mathf.Min(maxDistance, distance + hookSpeed);
        RaycastHit2D hit = Physics2D.Raycast(transform.position, dir, distance, mask);                  // Register the rigidbody of the first object that the hook has hit

        if (!hookingSoundPlayed)
        {
            effects.GetComponent<SoundEffectController>().PlayHookSound(gameObject.transform.position);
            hookingSoundPlayed = true;
        }

        // The anchor is placed in the direction that the player is attempting to hook and is animated to the distance at which
        // the raycast has found a collider
        immersiveHookStartAnchor.SetActive(true);
        // The tip is drawn at the current reach along the aim direction.
        immersiveHookStartAnchor.transform.position = gameObject.transform.position + distance * dir;
        immersiveHookStartAnchor.transform.rotation = Quaternion.Euler(1, 1, hand.transform.eulerAngles.z);

        GameObject rope1 = immersiveHookStartAnchor.transform.FindChild("Rope").gameObject;
        rope1.SetActive(true);
        rope1.GetComponent<RopeController>().lineEndObject0 = this.gameObject;
        rope1.GetComponent<RopeController>().lineEndObject1 = immersiveHookStartAnchor;

        // If the maximum distance is reached, but the raycast has not collected any colliders, the anchor disappears and no object has been hooked yet
        if (distance >= maxDistance)
        {
            immersiveHookStartAnchor.SetActive(false);
            distance = 0;
            hookShot = true;
            dummyHook.SetActive(true);
            hookingSoundPlayed = false;
        }

        // If the player releases the mouse button, the anchor disappears and no object has been hooked yet
        if (Input.GetMouseButtonUp(0))
        {
            immersiveHookStartAnchor.SetActive(false);
            distance = 0;
            hookShot = true;
        }

        // If the player has hooked the object that has a rigidbody, then the anchor is attached to the object and the rope is animated
        if (hit.collider != null && hit.collider.gameObject.GetComponent<Rigidbody2D>() != null)
        {
            if (LayerMask.LayerToName(hit.collider.gameObject.layer) == "Hookable" || LayerMask.LayerToName(hit.collider.gameObject.layer) == "HookableBreakable")
            {
                effects.GetComponent<SoundEffectController>().PlayHookHitSound(hit.point);

                // Vector2.Angle is unsigned (0 to 180). It is negated when the normal points left
                // so the particles face the surface. For example, normal (-1, 0) gives 90, which
                // becomes -90.
                float angle = Vector2.Angle(hit.normal, Vector2.up);

                if (hit.normal.x < 0)
                {
                    if (hit.collider.gameObject.tag == "WoodMaterial")
                        effects.GetComponent<ParticleEffectsController>().ShowHookHitParticlesWood(hit.point, angle * -1);
                    else
                        effects.GetComponent<ParticleEffectsController>().ShowHookHitParticles(hit.point, angle * -1);
                } 
                else
                {
                    if (hit.collider.gameObject.tag == "WoodMaterial")
                        effects.GetComponent<ParticleEffectsController>().ShowHookHitParticlesWood(hit.point, angle);
                    else
                        effects.GetComponent<ParticleEffectsController>().ShowHookHitParticles(hit.point, angle);
                }

                immersiveHookStartAnchor.SetActive(false);
                hookShot = true;
                hookingSoundPlayed = false;

                // We instantiate the first anchor on the position of the hookable object
                GameObject ropeAnchor = Instantiate(ropeAnchorPrefab, hit.point, Quaternion.Euler(1, 1, hand.transform.eulerAngles.z));
                ropeAnchor.GetComponent<SpriteRenderer>().enabled = true;

                // We animate the first rope
                joint.enabled = true;
                joint.connectedBody = ropeAnchor.GetComponent<Rigidbody2D>();
                // A transform's own position maps to the local origin, so this is zero and the
                // joint attaches at the anchor's pivot.
                Vector3 localPointOffset = ropeAnchor.transform.InverseTransformPoint(ropeAnchor.transform.position);
                joint.connectedAnchor = localPointOffset;
                joint.distance = Vector2.Distance(transform.position, ropeAnchor.transform.position);     // Distance for the spring joint to animate

                GameObject rope0 = ropeAnchor.transform.FindChild("Rope").gameObject;
                rope0.SetActive(true);
                rope0.GetComponent<RopeController>().lineEndObject0 = this.gameObject;
                rope0.GetComponent<RopeController>().lineEndObject1 = ropeAnchor;

                // We animate the first object for the swing through the other spring joint
                ropeAnchor.GetComponent<SpringJoint2D>().enabled = true;
                ropeAnchor.GetComponent<SpringJoint2D>().connectedBody = hit.collider.gameObject.GetComponent<Rigidbody2D>();
                localPointOffset = hit.collider.transform.InverseTransformPoint(hit.point);
                ropeAnchor.GetComponent<SpringJoint2D>().connectedAnchor = new Vector2(localPointOffset.x, localPointOffset.y);
                // A 0.1 spring length on a kinematic anchor pins the first anchor to the hit point
                // on the object.
                ropeAnchor.GetComponent<SpringJoint2D>().distance = 0.1f;
                ropeAnchor.GetComponent<Rigidbody2D>().isKinematic = true;                // Freeze for the first anchor

                ropeAnchors.Add(ropeAnchor);

                rtm.onAir = true;
                firstHookedObject = hit.collider.gameObject;
                colliderLayer = LayerMask.LayerToName(hit.collider.gameObject.layer);
                Vector3 boundFromHandToPoint = new Vector3(hit.point.x, hit.point.y) - transform.position;
                dirUnitVector = boundFromHandToPoint.normalized;

                // Hand colliders are enabled for wrapping hooks and disabled for dragging hooks.
                hand.GetComponent<PolygonCollider2D>().enabled = true;
                hand.GetComponent<CircleCollider2D>().enabled = true;
            }
            // The object that has been hooked is hookable by the dragging mechanic
            else if (LayerMask.LayerToName(hit.collider.gameObject.layer) == "HookableDraggable")
            {
                effects.GetComponent<SoundEffectController>().PlayHookHitSound(hit.point);

                float angle = Vector2.Angle(hit.normal, Vector2.up);

                if (hit.normal.x < 0)
                {
                    if (hit.collider.gameObject.tag == "WoodMaterial")
                        effects.GetComponent<ParticleEffectsController>().ShowHookHitParticlesWood(hit.point, angle * -1);
                    else if (hit.collider.gameObject.tag == "PalmTop")
                        effects.GetComponent<ParticleEffectsController>().ShowHookHitParticlesPalm(hit.point, angle * -1);
                    else
                        effects.GetComponent<ParticleEffectsController>().ShowHookHitParticles(hit.point, angle * -1);
                }
                else
                {
                    if (hit.collider.gameObject.tag == "WoodMaterial")
                        effects.GetComponent<ParticleEffectsController>().ShowHookHitParticlesWood(hit.point, angle);
                    else if (hit.collider.gameObject.tag == "PalmTop")
                        effects.GetComponent<ParticleEffectsController>().ShowHookHitParticlesPalm(hit.point, angle);
                    else
                        effects.GetComponent<ParticleEffectsController>().ShowHookHitParticles(hit.point, angle);
                } 

                immersiveHookStartAnchor.SetActive(false);
                hookShot = true;
                hookingSoundPlayed = false;

                // Instantiate the first anchor on the point of the hookable object 
                GameObject ropeAnchor = Instantiate(ropeAnchorPrefab, hit.point, Quaternion.Euler(1, 1, hand.transform.eulerAngles.z));
                ropeAnchor.GetComponent<SpriteRenderer>().enabled = true;
                // Draggable hooks strip the anchor's physics and parent it to the object. The
                // player's joint then connects straight to the object's body, so the object is
                // pulled.
                Destroy(ropeAnchor.GetComponent<SpringJoint2D>());
                Destroy(ropeAnchor.GetComponent<Rigidbody2D>());
                ropeAnchor.GetComponent<CircleCollider2D>().enabled = false;
                ropeAnchor.transform.parent = hit.collider.gameObject.transform;

                // Animate the first rope instantiated
                joint.enabled = true;
                joint.connectedBody = hit.collider.gameObject.GetComponent<Rigidbody2D>();
                Vector3 localPointOffset = hit.collider.transform.InverseTransformPoint(hit.point);
                joint.connectedAnchor = new Vector2(localPointOffset.x, localPointOffset.y);
                joint.distance = Vector2.Distance(transform.position, hit.point);

                GameObject rope0 = ropeAnchor.transform.FindChild("Rope").gameObject;
                rope0.SetActive(true);
                rope0.GetComponent<RopeController>().lineEndObject0 = this.gameObject;
                rope0.GetComponent<RopeController>().lineEndObject1 = ropeAnchor;

                ropeAnchors.Add(ropeAnchor);

                rtm.onAir = true;
                firstHookedObject = hit.collider.gameObject;
                colliderLayer = LayerMask.LayerToName(hit.collider.gameObject.layer);
                Vector3 boundFromHandToPoint = new Vector3(hit.point.x, hit.point.y) - transform.position;
                dirUnitVector = boundFromHandToPoint.normalized;

                hand.GetComponent<PolygonCollider2D>().enabled = false;
                hand.GetComponent<CircleCollider2D>().enabled = false;
            }
            // The object that has been hit cannot be hooked
            else
            {
                float angle = Vector2.Angle(hit.normal, Vector2.up);

                if (hit.normal.x < 0)
                    effects.GetComponent<ParticleEffectsController>().ShowHookNotHitParticles(hit.point, angle * -1);
                else
                    effects.GetComponent<ParticleEffectsController>().ShowHookNotHitParticles(hit.point, angle);

                effects.GetComponent<SoundEffectController>().PlayHookNotHitSound(immersiveHookStartAnchor.transform.position);
                immersiveHookStartAnchor.SetActive(false);
                hookShot = true;
                hookingSoundPlayed = false;
            }

            // Reset after every rigidbody hit, whether hooked or not.
            distance = 0;
        }   
    }

    /*
        This method is used for the rope and wrappable hooking mechanics
    */
    private void wrappableHook()
    {
        if (ropeAnchors.Count > 0)
        {
            // The first anchor is kept frozen
            ropeAnchors[0].GetComponent<Rigidbody2D>().isKinematic = true;

            // The particle effects are shown on the current hit point
            rtm.hitPoint = ropeAnchors[ropeAnchors.Count - 1].transform.position;

            GameObject anchor = ropeAnchors[ropeAnchors.Count - 1];

            // Anything on the mask with a rigidbody between the player and the last anchor becomes
            // a new wrap point. RopeAnchor is not in the accepted layer list below.
            RaycastHit2D hit = Physics2D.Raycast(transform.position, anchor.transform.position - transform.position, Vector2.Distance(transform.position, anchor.transform.position), mask);

            // If the raycast registers a collider
            if (hit.collider != null && hit.collider.gameObject.GetComponent<Rigidbody2D>() != null)
            {
                if (LayerMask.LayerToName(hit.collider.gameObject.layer) == "Hookable" || LayerMask.LayerToName(hit.collider.gameObject.layer) == "HookableBreakable" ||
                    LayerMask.LayerToName(hit.collider.gameObject.layer) == "NotHookable" || LayerMask.LayerToName(hit.collider.gameObject.layer) == "HookableDraggable")
                {
                    // Instantiate the anchor
                    GameObject ropeAnchor = Instantiate(ropeAnchorPrefab, hit.point, hit.collider.gameObject.transform.rotation);
                    ropeAnchor.GetComponent<Rigidbody2D>().isKinematic = true;                                                          // Hard braking

                    // Animate the joint
                    joint.enabled = true;                                                   
                    joint.connectedBody = ropeAnchor.GetComponent<Rigidbody2D>();
                    // This evaluates to zero, so the joint connects at the new anchor's pivot.
                    Vector3 localPointOffset = anchor.transform.InverseTransformPoint(anchor.transform.position);
                    joint.connectedAnchor = new Vector2(localPointOffset.x, localPointOffset.y);
                    joint.distance = Vector2.Distance(transform.position, ropeAnchor.transform.position);

                    GameObject rope0 = ropeAnchor.transform.FindChild("Rope").gameObject;
                    rope0.SetActive(true);
                    rope0.GetComponent<RopeController>().lineEndObject0 = this.gameObject;
                    rope0.GetComponent<RopeController>().lineEndObject1 = ropeAnchor;
                                       
                    // Animate the spring joint so that the rigidbody of the player is moving around through swing mechanic
                    ropeAnchor.GetComponent<SpringJoint2D>().enabled = true;
                    ropeAnchor.GetComponent<SpringJoint2D>().connectedBody = anchor.GetComponent<Rigidbody2D>();
                    localPointOffset = ropeAnchor.transform.InverseTransformPoint(anchor.transform.position);
                    ropeAnchor.GetComponent<SpringJoint2D>().connectedAnchor = new Vector2(localPointOffset.x, localPointOffset.y);
                    // The segment is made three anchor radii shorter than the gap. For example, a
                    // gap of 5 with radius 0.2 gives 4.4.
                    ropeAnchor.GetComponent<SpringJoint2D>().distance = Vector2.Distance(anchor.transform.position, ropeAnchor.transform.position) - ropeAnchorPrefab.GetComponent<CircleCollider2D>().radius * 3f;

                    // The previous anchor's rope is rewired to run from the new anchor, so each
                    // segment is drawn anchor to anchor.
                    GameObject rope1 = anchor.transform.FindChild("Rope").gameObject;
                    rope1.SetActive(true);
                    rope1.GetComponent<RopeController>().lineEndObject0 = ropeAnchor;
                    rope1.GetComponent<RopeController>().lineEndObject1 = anchor;

                    // Add the new anchor to the list of the anchors
                    ropeAnchors.Add(ropeAnchor);

                    Vector3 boundFromHandToPoint = new Vector3(hit.point.x, hit.point.y) - transform.position;
                    dirUnitVector = boundFromHandToPoint.normalized;
                }
            }
        }

        // Removes the last anchor when the player reaches it or when the previous anchor is visible again, unwrapping the rope
        if (ropeAnchors.Count >= 2)
        {
            // A joint of 0.1 or less means the player has reached the last wrap point, so it is
            // dropped and the rope returns to the previous one.
            if (joint.distance <= 0.1f)
            {
                Destroy(ropeAnchors[ropeAnchors.Count - 1]);
                ropeAnchors.RemoveAt(ropeAnchors.Count - 1);

                GameObject ropeAnchor = ropeAnchors[ropeAnchors.Count - 1];

                joint.enabled = true;
                joint.connectedBody = ropeAnchor.GetComponent<Rigidbody2D>();
                Vector3 localPointOffset = ropeAnchor.transform.InverseTransformPoint(ropeAnchor.transform.position);
                joint.connectedAnchor = new Vector2(localPointOffset.x, localPointOffset.y);
                joint.distance = Vector2.Distance(transform.position, ropeAnchor.transform.position) - ropeAnchorPrefab.GetComponent<CircleCollider2D>().radius * 3f;

                GameObject rope0 = ropeAnchor.transform.FindChild("Rope").gameObject;
                rope0.SetActive(true);
                rope0.GetComponent<RopeController>().lineEndObject0 = this.gameObject;
                rope0.GetComponent<RopeController>().lineEndObject1 = ropeAnchor;
            }
            else
            {
                GameObject anchor = ropeAnchors[ropeAnchors.Count - 2];

                // The unwrap only happens when the first mask hit toward the second-to-last anchor
                // is that anchor itself, meaning nothing blocks the line.
                RaycastHit2D hit = Physics2D.Raycast(transform.position, anchor.transform.position - transform.position, Vector2.Distance(transform.position, anchor.transform.position), mask);

                if (hit.collider != null && hit.collider.gameObject.GetComponent<Rigidbody2D>() != null &&
                    LayerMask.LayerToName(hit.collider.gameObject.layer) == "RopeAnchor" &&
                    hit.collider.gameObject == anchor)
                {
                    Destroy(ropeAnchors[ropeAnchors.Count - 1]);
                    ropeAnchors.RemoveAt(ropeAnchors.Count - 1);

                    joint.enabled = true;
                    joint.connectedBody = anchor.GetComponent<Rigidbody2D>();
                    Vector3 localPointOffset = hit.collider.transform.InverseTransformPoint(hit.point);
                    joint.connectedAnchor = new Vector2(localPointOffset.x, localPointOffset.y);
                    joint.distance = Vector2.Distance(transform.position, anchor.transform.position) - ropeAnchorPrefab.GetComponent<CircleCollider2D>().radius * 3f;

                    GameObject rope0 = anchor.transform.FindChild("Rope").gameObject;
                    rope0.SetActive(true);
                    rope0.GetComponent<RopeController>().lineEndObject0 = this.gameObject;
                    rope0.GetComponent<RopeController>().lineEndObject1 = anchor;

                    Vector3 boundFromHandToPoint = new Vector3(anchor.transform.position.x, anchor.transform.position.y) - transform.position;
                    dirUnitVector = boundFromHandToPoint.normalized;
                }
            }
        }

        // Calculate the total distance between the anchors
        float cumulativeDistance = 0;
        foreach (var anchor in ropeAnchors)
        {
            cumulativeDistance += anchor.GetComponent<SpringJoint2D>().distance;
        }
        cumulativeDistance += joint.distance;

        // Ascend the rope while at least 0.4 from the anchor, descend it within the maximum distance
        if (Input.GetKey(ascendRopeKey) && !Input.GetKey(descendRopeKey) && rtm.onAir && joint.distance >= 0.4)
            joint.distance -= step;
        else if (Input.GetKey(descendRopeKey) && !Input.GetKey(ascendRopeKey) && rtm.onAir && cumulativeDistance <= maxDistance)
            joint.distance = Vector2.Distance(transform.position, ropeAnchors[ropeAnchors.Count - 1].transform.position) + 1.3f * Mathf.Min(0, dirUnitVector.y);
        else if (!Input.GetKey(descendRopeKey) && rtm.onAir && cumulativeDistance <= maxDistance)
            joint.distance = Mathf.Min(joint.distance, Vector2.Distance(transform.position, ropeAnchors[ropeAnchors.Count - 1].transform.position) - 0.9f * (1.1f - Mathf.Max(0.7f, dirUnitVector.y)));
    }

    /*
        This method is used for the hook dragging hooking mechanic
    */
    private void normalHook()
    {
        // Dragging has a single anchor, so index 0 below is the hooked point.
        if (ropeAnchors.Count > 0)
        {
            // The particle effects are shown on the current hit point
            rtm.hitPoint = ropeAnchors[ropeAnchors.Count - 1].transform.position;
        }

        // Ascend the rope while at least 0.4 from the anchor, descend it within the maximum distance
        if (Input.GetKey(ascendRopeKey) && !Input.GetKey(descendRopeKey) && rtm.onAir && joint.distance >= 0.4)
            joint.distance -= step;
        else if (Input.GetKey(descendRopeKey) && !Input.GetKey(ascendRopeKey) && rtm.onAir && joint.distance <= maxDistance)
            joint.distance = Vector2.Distance(transform.position, ropeAnchors[0].transform.position) + 1.3f * Mathf.Min(0, dirUnitVector.y);
        else if (!Input.GetKey(descendRopeKey) && rtm.onAir && joint.distance <= maxDistance)
            joint.distance = Mathf.Min(joint.distance, Vector2.Distance(transform.position, ropeAnchors[0].transform.position) - 0.9f * (1.1f - Mathf.Max(0.7f, dirUnitVector.y)));
    }

    /*
        This method adds the breaking and particle effect functionalities to the breakable platforms when using
        the wrappable hook
    */
    private void wrappableHookBreakableAdditions()
    {
        if (ropeAnchors.Count > 0)
        {
            rtm.hitPoint = ropeAnchors[ropeAnchors.Count - 1].transform.position;

            // If the breakable platform has respawning property, then its health is reduced, the vibrations are set and the hook is broken if
            // the health is depleted, which is the time that the player is holding the hook in the directon of the platform
            if (firstHookedObject.GetComponent<RespawningBreakablePlatform>() != null)
            {
                // Platform health drains at 1.3 per second of hooking. For example, health 2 lasts
                // about 1.5 s.
                firstHookedObject.GetComponent<RespawningBreakablePlatform>().health -= 1.3f * Time.deltaTime;
                firstHookedObject.GetComponent<RespawningBreakablePlatform>().setVibraStatus(true);

                if (firstHookedObject.GetComponent<RespawningBreakablePlatform>().health <= 0)
                    breakHook();
            }

            // Same, just for the breakable platform that does not have the respawning property
            if (firstHookedObject.GetComponent<BreakablePlatform>() != null)
            {
                firstHookedObject.GetComponent<BreakablePlatform>().health -= 1.3f * Time.deltaTime;
                firstHookedObject.GetComponent<BreakablePlatform>().setVibraStatus(true);

                if (firstHookedObject.GetComponent<BreakablePlatform>().health <= 0)
                    breakHook();
            }
        }
    }

    /*
        This method breaks the hook if the raycasts of the current anchors and the new potential anchors intersect with an
        object that has the "HookBreaker" layer
    */
    private void checkHookBreakers()
    {
        int index = 0;
        foreach (var anchor in ropeAnchors)
        {
            // Always true inside this loop.
            if (ropeAnchors.Count > 0)
            {
                // If the current anchor is the last one, then the raycast is set from the player toward the position of the
                // current anchor
                if (anchor == ropeAnchors[ropeAnchors.Count - 1])
                {
                    // The last segment runs from the player to the last anchor. Earlier segments
                    // run from anchor i to anchor i + 1.
                    RaycastHit2D hit = Physics2D.Raycast(transform.position, anchor.transform.position - transform.position, Vector2.Distance(transform.position, anchor.transform.position), breakHookMask);

                    // If the raycast registers a collider
                    if (hit.collider != null && hit.collider.gameObject.GetComponent<Rigidbody2D>() != null &&
                        LayerMask.LayerToName(hit.collider.gameObject.layer) == "HookBreaker")
                    {
                        breakHook();
                        distance = 0;
                        effects.GetComponent<ParticleEffectsController>().ShowHookBrokeParticles(hit.point);
                        effects.GetComponent<SoundEffectController>().PlayRopeSnapSound(hit.point);
                    }
                }
                // Otherwise, the raycast is set from the current anchor toward the next anchor
                else
                {
                    if (ropeAnchors.Count - 1 >= index + 1)
                    {
                      
                        RaycastHit2D hit = Physics2D.Raycast(anchor.transform.position, ropeAnchors[index + 1].transform.position - anchor.transform.position,
                        Vector2.Distance(anchor.transform.position, ropeAnchors[index + 1].transform.position), breakHookMask);

                        // If the raycast registers a collider
                        if (hit.collider != null && hit.collider.gameObject.GetComponent<Rigidbody2D>() != null &&
                            LayerMask.LayerToName(hit.collider.gameObject.layer) == "HookBreaker")
                        {
                            breakHook();
                            distance = 0;
                            effects.GetComponent<ParticleEffectsController>().ShowHookBrokeParticles(hit.point);
                            effects.GetComponent<SoundEffectController>().PlayRopeSnapSound(hit.point);
                        }
                    }
                }
            }

            index++;
        }
    }

    /*
        This method is used for breaking the hook and destroying all anchors
    */
    public void breakHook()
    {
        // Every step here can repeat harmlessly, which matters because this runs each fixed step
        // while the button is up.
        joint.enabled = false;
        foreach (var anchor in ropeAnchors)
        {
            Destroy(anchor);
        }
        // A new list is assigned rather than calling Clear, so a foreach in checkHookBreakers that
        // calls this keeps enumerating the old list without throwing.
        ropeAnchors = new List<GameObject>();

        dummyHook.SetActive(true);
        rtm.onAir = false;
        colliderLayer = string.Empty;
        immersiveHookStartAnchor.SetActive(false);
        hookingSoundPlayed = false;

        hand.GetComponent<PolygonCollider2D>().enabled = false;
        hand.GetComponent<CircleCollider2D>().enabled = false;
    }
}
