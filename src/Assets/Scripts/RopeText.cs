using UnityEngine;

public class RopeText : MonoBehaviour
{
    private SavingAndLoading sl;

    // Start is called before the first frame update
    void Start()
    {
        sl = new SavingAndLoading();

        // The keys are read once at Start; rebinding later leaves this text unchanged.
        GetComponent<TextMesh>().text = "Press Left Mouse Button " + "\n" +  "to hook on surfaces.\n" +
            sl.GetRopeAscendKey().ToString() + " and " + sl.GetRopeDescendKey().ToString() + " to reel";
    }
}
