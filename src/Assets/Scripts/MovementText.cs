using UnityEngine;

public class MovementText : MonoBehaviour
{
    private SavingAndLoading sl;

    // Start is called before the first frame update
    void Start()
    {
        sl = new SavingAndLoading();

        // The keys are read once at Start; rebinding later won't update this text.
        GetComponent<TextMesh>().text = "Press " + sl.GetMoveLeftKey().ToString() + " and " + sl.GetMoveRightKey().ToString() + " to move";
    }
}
