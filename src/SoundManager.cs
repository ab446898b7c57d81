using UnityEngine;

public class SoundManager : MonoBehaviour {
    public static SoundManager Instance;

    [SerializeField]
    private AudioSource audioSource;

    /// <summary>
    /// One clip per SFX value, in its order.
    /// </summary>
    [SerializeField]
    private AudioClip[] clips;

    private void Awake() {
        Instance = this;
    }

    public void PlaySFX(SFX sfx, float volume = 1) {
        audioSource.PlayOneShot(clips[(int)sfx], volume);
    }
}
