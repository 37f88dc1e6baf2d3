/*
 * Slides a text toward end and fades it in while the player's x, shifted 2 units ahead, is within
 * wakeDistance of the text; otherwise the text drifts back to start and fades out.
 */
using UnityEngine;

public class TextMovement : MonoBehaviour
{
    public Transform start;
    public Transform end;
    public float wakeDistance = 10f;

    private Material fontMaterial;
    private GameObject player;
    private TextMesh text;
    private float textAlpha;

    // Start is called before the first frame update
    void Start()
    {
        fontMaterial = GetComponent<MeshRenderer>().material;
        player = GameObject.Find("Essentials/Player/Player body");

        text = GetComponent<TextMesh>();

        transform.position = start.position;
    }

    // Update is called once per frame
    void Update()
    {
        if (Mathf.Abs(player.transform.position.x + 2f - transform.position.x) < wakeDistance)
        {
            // Each frame closes 3% of the remaining gap (2% on the way back), so alpha goes from 0
            // to 0.03 in one frame and to about 0.5 after 23 frames.
            transform.position = Vector3.Lerp(transform.position, end.position, 0.03f);
            textAlpha = Mathf.Lerp(textAlpha, 1f, 0.03f);
        }
        else
        {
            transform.position = Vector3.Lerp(transform.position, start.position, 0.02f);
            textAlpha = Mathf.Lerp(textAlpha, 0, 0.03f);
        }


        fontMaterial.color = new Vector4(fontMaterial.color.r, fontMaterial.color.g, fontMaterial.color.b, textAlpha);
        text.color = new Vector4(text.color.r, text.color.g, text.color.b, textAlpha);
    }
}
