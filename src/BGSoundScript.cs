using UnityEngine;

/// <summary>
/// Plays the game's sounds from anywhere through static calls.
/// </summary>
public class BGSoundScript : MonoBehaviour
{
    public AudioClip coinClip;
    public AudioClip clickClip;
    AudioSource source;
    static BGSoundScript sounds;

    void Start()
    {
        source = gameObject.GetComponent<AudioSource>();
        sounds = this;
    }

    public static void Coin()
    {
        sounds.source.PlayOneShot(sounds.coinClip);
    }

    public static void Click()
    {
        sounds.source.PlayOneShot(sounds.clickClip);
    }
}
