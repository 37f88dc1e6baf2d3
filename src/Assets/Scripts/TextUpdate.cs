using UnityEngine;

public class JumpText : MonoBehaviour
{
    private SavingAndLoading sl;

    // Start is called before the first frame update
    void Start()
    {
        sl = new SavingAndLoading();

        GetComponent<TextMesh>().text = "Press " + sl.GetJumpKey().ToString() + " to jump";
    }
}

public class MovementText : MonoBehaviour
{
    private SavingAndLoading sl;

    // Start is called before the first frame update
    void Start()
    {
        sl = new SavingAndLoading();

        GetComponent<TextMesh>().text = "Press " + sl.GetMoveLeftKey().ToString() + " and " + sl.GetMoveRightKey().ToString() + " to move";
    }
}

public class RopeJumpText : MonoBehaviour
{
    private SavingAndLoading sl;

    // Start is called before the first frame update
    void Start()
    {
        sl = new SavingAndLoading();

        GetComponent<TextMesh>().text = "Press " + sl.GetRopeJumpKey().ToString() + " to jump\nwhile swinging on rope";
    }
}

public class RopeText : MonoBehaviour
{
    private SavingAndLoading sl;

    // Start is called before the first frame update
    void Start()
    {
        sl = new SavingAndLoading();

        GetComponent<TextMesh>().text = "Press Left Mouse Button " + "\n" +  "to hook on surfaces.\n" +
            sl.GetRopeAscendKey().ToString() + " and " + sl.GetRopeDescendKey().ToString() + " to reel";
    }
}
