using UnityEngine;

/// <summary>
/// Plays the sound effects; clips are in SFX order.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;
    [SerializeField] AudioClip[] clips;
    private AudioSource audioSource;

    void Awake()
    {
        Instance = this;
        audioSource = GetComponent<AudioSource>();
    }

    public void PlaySFX(SFX sfx, float volume)
    {
        audioSource.PlayOneShot(clips[(int)sfx], volume);
    }
}
