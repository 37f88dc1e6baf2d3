/*
 * Moves the object to a z depth of -0.2 on awake, keeping x and y.
 */
using UnityEngine;

public class Ground : MonoBehaviour
{ 
    private void Awake()
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, -0.2f);
    }

    private void Update()
    {
        
    }
}
