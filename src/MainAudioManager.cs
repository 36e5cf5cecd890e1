using UnityEngine;

/// <summary>
/// Sits on the music object made in the splash scene. The object is kept across scene loads, so its
/// AudioSource plays on through every scene and the mute buttons reach it through Instance.
/// </summary>
public class MainAudioManager : MonoBehaviour
{
    public static MainAudioManager Instance;

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }
}
