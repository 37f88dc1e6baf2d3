using UnityEngine;

public class SecretRotate : MonoBehaviour
{
    public GameObject rotationTarget;
    public int Speed = 5;
    // Update is called once per frame
    void Update()
    {
        // Spins about y, Speed degrees per second.
        rotationTarget.transform.Rotate(Vector3.up * Time.deltaTime * Speed);
    }
}
