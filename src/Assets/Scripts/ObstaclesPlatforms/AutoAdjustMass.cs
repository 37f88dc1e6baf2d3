using UnityEngine;

public class AutoAdjustMass : MonoBehaviour
{
    Rigidbody2D objBody;
    public float MassFor_1x1_Sized;
    // Use this for initialization
    void Start()
    {
        objBody = GetComponent<Rigidbody2D>();
        // Mass scales with area. A 2 by 3 object gets six times MassFor_1x1_Sized, and Abs allows
        // mirrored scales.
        objBody.mass = Mathf.Abs(transform.localScale.x * transform.localScale.y) * MassFor_1x1_Sized;
    }
    // Update is called once per frame
    void Update()
    {

    }
}
