using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene singleton that plays one-shot clips through its AudioSource, at most once per cooldown on
/// each channel.
/// </summary>
public class SoundEffectPlayer : MonoBehaviour
{
    private static SoundEffectPlayer _instance = null;
    private Dictionary<SoundEffectChannels, float> lastPlayed = new Dictionary<SoundEffectChannels, float>();

    public static SoundEffectPlayer Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(SoundEffectPlayer)) as SoundEffectPlayer;
            }

            return _instance;
        }
    }

    /// <summary>
    /// Returns false, playing nothing, when the channel played within the cooldown.
    /// </summary>
    public bool PlayWithCooldown(float cooldown, AudioClip clip, SoundEffectChannels channel, float volume = 1f)
    {
        float last;
        if (lastPlayed.TryGetValue(channel, out last) && Time.time - last < cooldown)
        {
            return false;
        }

        lastPlayed[channel] = Time.time;
        GetComponent<AudioSource>().PlayOneShot(clip, volume);
        return true;
    }
}
