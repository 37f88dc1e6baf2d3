/*
 * Draws a two-point LineRenderer between two objects or, when usingVectors is set, between two
 * fixed points, and tiles its texture by length / ratio each frame so the pattern keeps its size
 * as the rope stretches. A length of 6 with ratio 2 repeats the texture 3 times, and ratio must be
 * nonzero.
 */
using UnityEngine;

public class RopeController : MonoBehaviour
{
    public GameObject lineEndObject0;
    public GameObject lineEndObject1;
    public Vector2 lineEndVector0;
    public Vector2 lineEndVector1;
    public bool usingVectors;
    public float ratio;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        float length;
        if (!usingVectors)
        {

            GetComponent<LineRenderer>().SetPosition(0, lineEndObject0.transform.position);
            
            GetComponent<LineRenderer>().SetPosition(1, lineEndObject1.transform.position);

            length = Vector3.Distance(lineEndObject0.transform.position, lineEndObject1.transform.position)/ratio;


        }
        else
        {
            GetComponent<LineRenderer>().SetPosition(0, lineEndVector0);

            GetComponent<LineRenderer>().SetPosition(1, lineEndVector1);

            length = Vector3.Distance(lineEndVector0, lineEndVector1) / ratio;
        }
        GetComponent<LineRenderer>().material.mainTextureScale = new Vector2(length, 1.0f);
    }
}
