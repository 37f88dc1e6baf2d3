/*
 * Scales this AudioSource's own inspector volume by the saved sound volume every frame; ownVolume
 * keeps the base value so the scaling never compounds.
 */
using UnityEngine;

public class SoundVolumeUpdater : MonoBehaviour
{
    private SavingAndLoading sl = new SavingAndLoading();
    private float ownVolume;

    private void Awake()
    {
        ownVolume = GetComponent<AudioSource>().volume;
        GetComponent<AudioSource>().volume = ownVolume * sl.GetSoundVolume();
    }

    void Update()
    {
        GetComponent<AudioSource>().volume = ownVolume * sl.GetSoundVolume();
    }
}
