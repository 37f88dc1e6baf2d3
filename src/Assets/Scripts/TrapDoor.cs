using UnityEngine;

public class TrapDoor : MonoBehaviour
{
    public Button buttonScript;
    public GameObject MovingObject;
    public Transform ButtonUpPosition;
    public Transform ButtonDownPosition;
    // Start is called before the first frame update

    [Range(0, 1)]
    public float objectSpeed = 0.05f;
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Each frame moves objectSpeed of the remaining gap toward the target, so motion eases
        // out: at 0.05, a 10-unit gap becomes 9.5.
        if (buttonScript.buttonDown) { MovingObject.transform.position = Vector3.Lerp(MovingObject.transform.position, ButtonDownPosition.position, objectSpeed); }
        else { MovingObject.transform.position = Vector3.Lerp(MovingObject.transform.position, ButtonUpPosition.position, objectSpeed); }
    }
}
