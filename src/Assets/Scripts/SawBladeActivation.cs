using UnityEngine;

public class SawBladeActivation : MonoBehaviour
{
    public SawBlade blade;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Continuous blades restart as soon as the cooldown passes. Others wait for something to
        // stay in the trigger.
        if (blade.continuousSpin && blade.coolDownTimer > blade.coolDown)
        {
            blade.activateSaw();
            blade.coolDownTimer = 0;
            // Angle must go back to 0, or the -π stop check would end the swing immediately.
            blade.setBladeAngle(0f);
            blade.setSfxReady();
        }
    }

    void OnTriggerStay2D(Collider2D col)
    {
        if (blade.coolDownTimer > blade.coolDown)
        {
            blade.activateSaw();
            blade.coolDownTimer = 0;
            blade.setBladeAngle(0f);
            blade.setSfxReady();
        }

    }
}
