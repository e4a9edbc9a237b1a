/*
 * Opens social media pages and share intents through Application.OpenURL from a scene singleton.
 * Each method joins a fixed prefix with the caller's value, and ShareApp hands off to MiscHelper.
 */
using UnityEngine;

public class SocialMediaManager : MonoBehaviour
{
    public static SocialMediaManager instance;

    #region Awake
    void Awake()
    {
        // The first instance wins; a duplicate destroys its whole GameObject.
        if (instance != null &&
            instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
    }
    #endregion

    #region Start
    void Start()
    {

    }
    #endregion
	
    #region Update
    void Update()
    {
    }
    #endregion
    
    #region Pre-defined Method

    public void DoTweet(string message)
    {
        var tweetUrl = "http://twitter.com/intent/tweet";
        // The message is URL-escaped, so a space becomes a plus sign; the other methods insert
        // their argument as is, so it must already be URL-safe.
        Application.OpenURL(tweetUrl + "?text=" + WWW.EscapeURL(message));
    }
	
	public void OpenInstagram(string theUrl = "sample_account"){
		Debug.Log ("ig");
        Application.OpenURL ("instagram://user?username=" + theUrl);
	}
	
	public void FollowTwitter(string theUrl = "sample_account"){
		Debug.Log ("twg");
		// theUrl fills the screen_name parameter, between fixed referer and tracking parameters.
		Application.OpenURL ("https://twitter.com/intent/follow?original_referer=http%3A%2F%2Fwww.rewards.example%2Fwreward%2Fbanner.html&ref_src=twsrc%5Etfw&region=follow_link&screen_name=" + theUrl + "&tw_p=followbutton");

	}
	
	public void OpenFacebookPage(string theUrl = "sample_page"){		   
		Debug.Log ("fb");
        Application.OpenURL ("https://www.facebook.com/"+ theUrl +"/");
	}
	
	public void OpenFacebookApp(string theUrl){
		Application.OpenURL ("fb://profile/"+ theUrl);
	}
	
    public void OpenRateApp(string theUrl = "com.example.triviagame")
    {
        // theUrl is the package ID, appended as the id value.
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + theUrl);
    }

	public void OpenYoutubeChannel(string theUrl)
	{
		Application.OpenURL ("https://www.youtube.com/user/" + theUrl);
	}
    public void ShareApp(string theTitle, string theDesc)
    {
        MiscHelper.instance.ShareText(theTitle, theDesc);
    }
    #endregion
}
