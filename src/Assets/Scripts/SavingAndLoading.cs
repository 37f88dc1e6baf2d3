/*
 * Reads and writes progress, times, volumes and key bindings through Unity's PlayerPrefs, building
 * keys by concatenation: level 3 uses Level3 for completion and Level3BestTime for its record, and
 * secret 2 uses Secret2. Each getter returns a fallback when its key is missing: 0 for completion
 * and secrets, -1 for times and the secret total, 1 for volumes and a fixed key name for each
 * binding. SaveChanges calls PlayerPrefs.Save to write the values out.
 */
using System.Collections.Generic;
using UnityEngine;

public class SavingAndLoading : MonoBehaviour
{
    /// <summary>
    /// The public constructor lets other scripts create an instance with new, as SoundVolumeUpdater
    /// does, to reach these helpers.
    /// </summary>
    public SavingAndLoading() { }

    public void SetLevelComplete(int levelNumber)
    {
        PlayerPrefs.SetInt("Level" + levelNumber, 1);
    }

    public int GetLevelComplete(int levelNumber)
    {
        if(PlayerPrefs.HasKey("Level" + levelNumber))
        {
            return PlayerPrefs.GetInt("Level" + levelNumber);
        }

        return 0;
    }

    public void SetSecretFound(int secretNumber)
    {
        PlayerPrefs.SetInt("Secret" + secretNumber, 1);
    }

    public int GetSecretFound(int secretNumber)
    {
        if (PlayerPrefs.HasKey("Secret" + secretNumber))
        {
            return PlayerPrefs.GetInt("Secret" + secretNumber);
        }

        return 0;
    }

    public void SetBestTime(int levelNumber, float time)
    {
        PlayerPrefs.SetFloat("Level" + levelNumber + "BestTime", time);
    }

    public float GetBestTime(int levelNumber)
    {
        if (PlayerPrefs.HasKey("Level" + levelNumber + "BestTime"))
        {
            return PlayerPrefs.GetFloat("Level" + levelNumber + "BestTime");
        }

        return -1;
    }

    public void SetTotalTime(float time)
    {
        PlayerPrefs.SetFloat("TotalTime", time);
    }

    public float GetTotalTime()
    {
        if (PlayerPrefs.HasKey("TotalTime"))
        {
            return PlayerPrefs.GetFloat("TotalTime");
        }

        return -1;
    }

    public void SetTotalSecrets(int secrets)
    {
        PlayerPrefs.SetInt("TotalSecrets", secrets);
    }

    public int GetTotalSecrets()
    {
        if (PlayerPrefs.HasKey("TotalSecrets"))
        {
            return PlayerPrefs.GetInt("TotalSecrets");
        }

        return -1;
    }

    public void SetMusicVolume(float volume)
    {
        PlayerPrefs.SetFloat("MusicVolume", volume);
    }

    public float GetMusicVolume()
    {
        if (PlayerPrefs.HasKey("MusicVolume"))
        {
            return PlayerPrefs.GetFloat("MusicVolume");
        }

        return 1;
    }

    public void SetSoundVolume(float volume)
    {
        PlayerPrefs.SetFloat("SoundVolume", volume);
    }

    public float GetSoundVolume()
    {
        if (PlayerPrefs.HasKey("SoundVolume"))
        {
            return PlayerPrefs.GetFloat("SoundVolume");
        }

        return 1;
    }

    public void SaveKeybinds(Dictionary<string, KeyCode> keys)
    {
        // Each dictionary key is used as the PlayerPrefs key as-is, so it must match the names the
        // getters read, such as MoveLeft or RopeJump; each value is stored by its KeyCode name.
        foreach (System.Collections.Generic.KeyValuePair<string, KeyCode> item in keys)
        {
            PlayerPrefs.SetString(item.Key, item.Value.ToString());
        }
    }

    public KeyCode GetMoveLeftKey()
    {
        // Enum.Parse turns the stored name back into a KeyCode and throws if the text is not a
        // KeyCode name; with nothing saved, A is used.
        return (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("MoveLeft", "A"));
    }

    public KeyCode GetMoveRightKey()
    {
        return (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("MoveRight", "D"));
    }

    public KeyCode GetJumpKey()
    {
        return (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Jump", "W"));
    }

    public KeyCode GetRopeJumpKey()
    {
        return (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("RopeJump", "Space"));
    }

    public KeyCode GetRopeAscendKey()
    {
        return (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("RopeAscend", "W"));
    }

    public KeyCode GetRopeDescendKey()
    {
        return (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("RopeDescend", "S"));
    }
    
    public void SaveChanges()
    {
        PlayerPrefs.Save();
    }
}
