/*
 * Controls background music volume apart from sound effects, stored under IsMusicMuted (0 means
 * music on), with the music button's alpha showing the state. The music plays on the AudioSource
 * of MainAudioManager.Instance, which must already be set when this Start runs.
 * ignoreListenerVolume keeps AudioManager's listener mute from silencing music, so each toggle
 * works alone.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioMusicManager : MonoBehaviour
{
    AudioSource music;
    public Button musicMuteButton;
    // Start is called before the first frame update
    void Start()
    {
        music = MainAudioManager.Instance.GetComponent<AudioSource>();
        music.ignoreListenerVolume = true;
        CheckAudioState();
    }
    public void CheckAudioState()
    {
        if (PlayerPrefs.GetInt("IsMusicMuted", 0) == 0)
        {
            // Unmuted music plays at 0.2 rather than full volume; MuteMusic restores this same
            // level.
            music.volume = 0.2f;
            Color32 color = musicMuteButton.GetComponent<Image>().color;
            color.a = 255;
            musicMuteButton.GetComponent<Image>().color = color;
        }
        else
        {
            music.volume = 0;
            Color32 color = musicMuteButton.GetComponent<Image>().color;
            color.a = 75;
            musicMuteButton.GetComponent<Image>().color = color;
        }
    }
    public void MuteMusic()
    {
        // Toggles and saves the flag after applying volume and alpha, mirroring CheckAudioState's
        // two branches.
        if (PlayerPrefs.GetInt("IsMusicMuted", 0) == 0)
        {
            music.volume =  0;
            Color32 color = musicMuteButton.GetComponent<Image>().color;
            color.a = 75;
            musicMuteButton.GetComponent<Image>().color = color;
            PlayerPrefs.SetInt("IsMusicMuted", 1);
        }
        else
        {
            music.volume =  0.2f;
            Color32 color = musicMuteButton.GetComponent<Image>().color;
            color.a = 255;
            musicMuteButton.GetComponent<Image>().color = color;
            PlayerPrefs.SetInt("IsMusicMuted", 0);
        }
    }
}
