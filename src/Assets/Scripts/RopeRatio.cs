/*
 * Moves the attached LineRenderer onto the Line sorting layer when the object starts.
 */
using UnityEngine;

public class RopeRatio : MonoBehaviour
{
    public Vector3 grapPosition;
    public float ratio;


    void Start()
    {
        GetComponent<LineRenderer>().sortingLayerName = "Line";
    }

    void Update()
    {
    }
}
