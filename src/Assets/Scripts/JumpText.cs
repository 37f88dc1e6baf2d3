using UnityEngine;

public class JumpText : MonoBehaviour
{
    private SavingAndLoading sl;

    // Start is called before the first frame update
    void Start()
    {
        sl = new SavingAndLoading();

        // The key is read once at Start; rebinding later won't update this text.
        GetComponent<TextMesh>().text = "Press " + sl.GetJumpKey().ToString() + " to jump";
    }
}
