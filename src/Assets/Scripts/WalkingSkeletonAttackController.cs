/*
 * Relays this trigger zone to the skeleton's Animator. While a Player-layer collider is inside and
 * mainController.GetDead() is false, Attacking is on and Walking and Idling are off.
 */
using UnityEngine;

public class WalkingSkeletonAttackController : MonoBehaviour
{
    public Animator animator;
    public WalkingSkeletonController mainController;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (LayerMask.LayerToName(collider.gameObject.layer) == "Player" && !mainController.GetDead())
        {
            animator.SetBool("Attacking", true);
            animator.SetBool("Walking", false);
            animator.SetBool("Idling", false);
        }
    }
    
    /// <summary>
    /// Repeats Enter's settings every physics step, restoring them if anything else cleared them.
    /// </summary>
    void OnTriggerStay2D(Collider2D collider)
    {
        if (LayerMask.LayerToName(collider.gameObject.layer) == "Player" && !mainController.GetDead())
        {
            animator.SetBool("Attacking", true);
            animator.SetBool("Walking", false);
            animator.SetBool("Idling", false);
        }
    }

    void OnTriggerExit2D(Collider2D collider)
    {
        // Leaving clears only Attacking and leaves Walking and Idling untouched; after death,
        // exits change nothing.
        if (LayerMask.LayerToName(collider.gameObject.layer) == "Player"&& !mainController.GetDead())
        {
            animator.SetBool("Attacking", false);
        }
    }
}
