using UnityEngine;

public class SplashAudio : MonoBehaviour
{
    AudioSource music;
    // Start is called before the first frame update
    void Start()
    {
        music = MainAudioManager.Instance.GetComponent<AudioSource>();
        // The music ignores the global listener volume, so the two mute settings act
        // independently.
        music.ignoreListenerVolume = true;
        CheckAudioState();
    }

    public void CheckAudioState()
    {
        //Turns on or off the background music based on the initial state of the containing boolean variable.
        if (PlayerPrefs.GetInt("IsMusicMuted", 0 ) == 0)
        {
            // 0.2 is the unmuted music level.
            music.volume = .2f;
        }
        else
        {
            music.volume = 0f;
        }

        if (PlayerPrefs.GetInt("isMute", 0) == 0)
        {
            AudioListener.volume = 1;
        }
        else
        {
            AudioListener.volume = 0;
        }
    }
}
