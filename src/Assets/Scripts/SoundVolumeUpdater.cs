using UnityEngine;

public class SoundVolumeUpdater : MonoBehaviour
{
    private SavingAndLoading sl = new SavingAndLoading();

    private void Awake()
    {
        GetComponent<AudioSource>().volume = GetComponent<AudioSource>().volume * sl.GetSoundVolume();
    }

    void Update()
    {
        GetComponent<AudioSource>().volume = GetComponent<AudioSource>().volume * sl.GetSoundVolume();
    }
}
