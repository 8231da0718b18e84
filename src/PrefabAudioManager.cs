/*
 * Holds the three sound clips on one scene object reached through Instance.
 */
using UnityEngine;

/// <summary>
/// Scene singleton holding the game's sound clips.
/// </summary>
public class PrefabAudioManager : MonoBehaviour
{
    public AudioClip rocket;
    public AudioClip click;
    public AudioClip gameSuccess;

    private static PrefabAudioManager _instance = null;

    public static PrefabAudioManager Instance
    {
        get
        {
            // The scene is searched only while nothing is cached, so if no manager exists, every
            // access searches again.
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(PrefabAudioManager)) as PrefabAudioManager;
            }

            return _instance;
        }
    }
}
