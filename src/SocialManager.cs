/*
 * Opens external links from UI buttons; each handler passes one inspector-editable URL field to
 * Application.OpenURL.
 */
using UnityEngine;

public class SocialManager : MonoBehaviour
{
    private static SocialManager _instance;
    public static SocialManager Instance;

    public string ANDROID_RATE_URL = "https://play.google.com/";
    public string FACEBOOK_URL = "https://www.facebook.com/";
    public string TWITTER_URL = "https://www.twitter.com/";
    public string MUSIC_URL = "https://www.twitter.com/";

    void Awake()
    {
        // Every instance overwrites the static Instance in Awake, so other code reaches whichever
        // one woke last.
        Instance = this;
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnTwitterPress()
    {
        Application.OpenURL(TWITTER_URL);
    }

    public void OnFacebookPress()
    {
        Application.OpenURL(FACEBOOK_URL);
    }

    public void OnRatePress()
    {
        Application.OpenURL(ANDROID_RATE_URL);
    }

    public void OnMusicLinkPress()
    {
        Application.OpenURL(MUSIC_URL);
    }
}
