using UnityEngine;

/// <summary>
/// Plays the game's sounds from anywhere through static calls.
/// </summary>
public class BGSoundScript : MonoBehaviour
{
    public AudioClip coinClip;
    public AudioClip clickClip;
    static AudioSource source;
    static BGSoundScript sounds;

    void Start()
    {
        source = gameObject.GetComponent<AudioSource>();
        sounds = this;
    }

    public static void Coin()
    {
        source.PlayOneShot(sounds.coinClip);
    }

    public static void Click()
    {
        source.PlayOneShot(sounds.clickClip);
    }
}
