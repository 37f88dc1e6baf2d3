/*
 * Gives every object tagged Ground a slightly different z depth at start.
 */
using UnityEngine;

public class GroundZcoordinates : MonoBehaviour
{
    private GameObject[] groundObjects;

    private void Start()
    {
        groundObjects = GameObject.FindGameObjectsWithTag("Ground");
        Debug.Log(groundObjects.Length);

        // The object at index i moves back by i * 0.0002 in z, so index 0 stays put and index 2
        // shifts by 0.0004.
        for (int i = 0; i < groundObjects.Length; i++)
            groundObjects[i].transform.position -= new Vector3(0, 0, i * 0.0002f);
    }

    void Update()
    {
        
    }
}
