/*
 * Applies the stored isMute flag (0 means sound on) to the global AudioListener volume and to the
 * mute button's alpha. Start restores the saved state; Mute toggles it and saves it.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioManager : MonoBehaviour
{
    public Button soundMuteButton;

    // Start is called before the first frame update
    void Start()
    {
        CheckForAudioState();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void CheckForAudioState()
    {
        // Alpha 255 shows the button fully for sound on; 75 of 255 dims it to signal muted.
        if (PlayerPrefs.GetInt("isMute", 0) == 0)
        {
            Color32 color = soundMuteButton.GetComponent<Image>().color;
            color.a = 255;
            soundMuteButton.GetComponent<Image>().color = color;
            AudioListener.volume = 1;
        }
        else
        {
            Color32 color = soundMuteButton.GetComponent<Image>().color;
            color.a = 75;
            soundMuteButton.GetComponent<Image>().color = color;
            AudioListener.volume = 0;
        }
    }
    /// <summary>
    /// Flips the stored flag first, then applies the same volume and alpha pairs that
    /// CheckForAudioState uses, so both methods stay in step.
    /// </summary>
    public void Mute() {
        if (PlayerPrefs.GetInt("isMute", 0) == 0)
        {
            PlayerPrefs.SetInt("isMute", 1);
            Color32 color = soundMuteButton.GetComponent<Image>().color;
            color.a = 75;
            soundMuteButton.GetComponent<Image>().color = color;
            AudioListener.volume = 0;
        }
        else
        {
            PlayerPrefs.SetInt("isMute", 0);
            Color32 color = soundMuteButton.GetComponent<Image>().color;
            color.a = 255;
            soundMuteButton.GetComponent<Image>().color = color;
            AudioListener.volume = 1;
        }
    }
}
