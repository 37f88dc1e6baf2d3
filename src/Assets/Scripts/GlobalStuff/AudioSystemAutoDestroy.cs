using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class AudioSystemAutoDestroy : MonoBehaviour
{
    /// <summary>
    /// The object lives exactly as long as its clip, so it needs an assigned clip.
    /// </summary>
    IEnumerator Start()
    {
        // on creation, play the sound on the audiosource
        GetComponent<AudioSource>().Play();
        // then wait the length of the clip
        yield return new WaitForSeconds(GetComponent<AudioSource>().clip.length);
        // then destroy the sound
        Destroy(gameObject);
    }
}
