using UnityEngine;

public class SawBladeRotate : MonoBehaviour
{
    public GameObject rotationTarget;
    public int Speed = 5;
    // Update is called once per frame
    void Update()
    {
        // Speed is degrees per second about z.
        rotationTarget.transform.Rotate(Vector3.forward * Time.deltaTime * Speed);
    }
}
