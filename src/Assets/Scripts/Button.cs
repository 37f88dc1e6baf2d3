/*
 * A pressable pad for other scripts to read: while any 2D trigger overlaps it, the button object
 * is pulled down, otherwise it eases back to where it started. buttonDown reports whether it has
 * sunk past half its travel.
 */
using UnityEngine;

public class Button : MonoBehaviour
{
    public GameObject ButtonObject;
    public GameObject ButtonSound;
    private Vector3 buttonOriginalPos;
    public float buttonLower = 0.3f;
    private float soundTimer;
    public bool buttonDown;
    // Start is called before the first frame update
    void Start()
    {
        buttonOriginalPos = ButtonObject.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        soundTimer -= Time.deltaTime;
        // The flag uses half the travel: with buttonLower at 0.3 it turns true once the object is
        // more than 0.15 below its start.
        if (ButtonObject.transform.position.y < buttonOriginalPos.y - buttonLower * 0.5f) { buttonDown = true; }
        else { buttonDown = false; }
        #region Moveto pos

        ButtonObject.transform.position = Vector3.Lerp(ButtonObject.transform.position, buttonOriginalPos, 0.03f);
        #endregion Moveto pos
    }

    void OnTriggerStay2D(Collider2D presser)
    {
        // This competes with the 0.03 return pull in Update, and the larger 0.1 factor lets the
        // press win while contact lasts.
        ButtonObject.transform.position = Vector3.Lerp(ButtonObject.transform.position, buttonOriginalPos - new Vector3(0, buttonLower, 0), 0.1f);
    }

    void OnTriggerEnter2D(Collider2D presser)
    {
        // Any entry within 0.6 s of the last click plays no sound.
        if (soundTimer < 0)
        {
            Instantiate(ButtonSound, transform.position, Quaternion.identity);
            soundTimer = 0.6f;
        }
    }
}
