/*
 * Tells the ThrowMonkeyController whether a Player-layer collider is inside this trigger: entering
 * and staying set canShoot, and leaving clears it.
 */
using UnityEngine;

public class ThrowMonkeyAttackListener : MonoBehaviour
{
    public ThrowMonkeyController mainController;

    void Start()
    {

    }

    void Update()
    {

    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (LayerMask.LayerToName(collider.gameObject.layer) == "Player")
        {
            mainController.SetCanShoot(true);
        }
    }

    /// <summary>
    /// Setting the flag again on every stay turns shooting back on if another Player-layer
    /// collider's exit cleared it while the player is still inside.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collider)
    {
        if (LayerMask.LayerToName(collider.gameObject.layer) == "Player")
        {
            mainController.SetCanShoot(true);
        }
    }


    private void OnTriggerExit2D(Collider2D collider)
    {
        if (LayerMask.LayerToName(collider.gameObject.layer) == "Player")
        {
            mainController.SetCanShoot(false);
        }
    }
}
