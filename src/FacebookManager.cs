/*
 * Wraps the Facebook Unity SDK in a scene singleton for login, profile fetch, posting messages,
 * screenshots and scores, and reading score and friend lists. ConnectFb starts the flow: it
 * initialises the SDK, or activates the app and logs in if no session exists. Every successful
 * login reaches ActionAfterFbLogin, which requests the profile and saves the user's ID in
 * UserManager; FetchFacebookProfileCallback later parses that reply into
 * UserManager.UpdateFbProfile. isLogginIn is true only between starting a login and its outcome.
 * All Graph calls are asynchronous, each answered in its own callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Facebook.Unity;

using SimpleJSON;

public class FacebookManager : MonoBehaviour
{
    public static FacebookManager instance;
    
    private string lastResponseFb;
    
    public bool isLogginIn;

    #region Awake
    void Awake()
    {
        // The first instance wins; a later one destroys its whole GameObject, including any other
        // components on it.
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
    void Update ()
    {
        
    }
    #endregion


    public void ConnectFb()
    {
        Debug.Log("=========== Connect To FB ");
        // In the macOS editor with debug mode on, Facebook is skipped entirely, so no login or
        // callbacks follow.
        if(Application.platform == RuntimePlatform.OSXEditor && GlobalManager.instance.isDebugMode)
        {
            return;
        }
        if(!FB.IsInitialized)
        {
            // Init answers asynchronously in OnFbInitComplete, which logs in only if no session
            // was restored.
            FB.Init(OnFbInitComplete);
            Debug.Log("init fb");
        }
        else
        {
            Debug.Log("activating fb");
            FB.ActivateApp();
            // With the SDK already initialised, a missing session opens the login dialog at once;
            // an existing one is only logged.
            if(!IsLoggedIn())
            {
                Debug.Log("logging");
                LoginFB();
            }
            else
            {
                Debug.Log("user : " + AccessToken.CurrentAccessToken.UserId);
            }
        }

    }

    public bool IsLoggedIn()
    {
        // On a PC debug build a stored fbId alone counts as logged in, with no SDK session needed.
        if(GlobalManager.instance.IsDebuggedOnPc() && !string.IsNullOrEmpty(UserManager.instance.fbId))
            return true;

        return FB.IsInitialized && FB.IsLoggedIn;
    }

    public void OnFbInitComplete()
    {
        if(GlobalManager.instance.isDebugMode)
        {
            Debug.Log("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);
        }
        // A session restored during Init skips the login dialog.
        if(FB.IsLoggedIn)
        {
            ActionAfterFbLogin();
        }
        else
        {
            LoginFB ();
        }
    }
    
    public void ActionAfterFbLogin()
    {
        // The profile arrives later in FetchFacebookProfileCallback.
        GetFacebookProfileData ();
        // Saved only when no ID is stored yet, so a later login with another account keeps the
        // first ID.
        if(string.IsNullOrEmpty(UserManager.instance.fbId))
        {
            UserManager.instance.SaveFbId(AccessToken.CurrentAccessToken.UserId);
        }
        
        isLogginIn = false;
    }
    
    public void LoginFB()
    {
        Debug.Log("Login FB");
        var permissions = new List<string>();
        permissions.Add("public_profile");
        permissions.Add("email");
        permissions.Add("user_friends");
        permissions.Add("user_birthday");
        isLogginIn = true;
        // The SDK answers once in FbLoginCallback; isLogginIn stays true until then.
        FB.LogInWithReadPermissions(permissions, FbLoginCallback);
    }

    public void FbLoginCallback(IResult result)
    {
        // Checked in order: an error first, then no session or a cancel, and only a live,
        // uncancelled session reaches ActionAfterFbLogin; both failure branches clear isLogginIn.
        if (!string.IsNullOrEmpty(result.Error))
        {
            lastResponseFb = "Error Response:\n" + result.Error;
            isLogginIn = false;
        }
        else if (!FB.IsLoggedIn || result.Cancelled)
        {
            lastResponseFb = "Login cancelled by Player";
            isLogginIn = false;
        }
        else
        {
            lastResponseFb = "Login was successful!";
            ActionAfterFbLogin();
        }
        if(GlobalManager.instance.isDebugMode)
        {
            Debug.Log("last response : " + lastResponseFb);
        }
    }
    
    #region Post Message
    public void PostMessageToFacebook(string msg)
    {
        string query = "me/feed";
        HttpMethod method = HttpMethod.POST;
        FacebookDelegate<IGraphResult> callback = MessagePostedToFacebook;
        Dictionary<string, string> formData = new Dictionary<string, string>();
        // The token comes from the current session, so a user must be logged in; the message is
        // posted to that user's own feed.
        formData.Add("access_token", AccessToken.CurrentAccessToken.TokenString);
        formData.Add("message", msg);

        FB.API(query, method, callback, formData);
    }

    public void PostFeedToFacebook()
    {
    }
    // Generic Message Post (Custom Msg)
    private void MessagePostedToFacebook(IResult result)
    {
        Texture2D fbProfileImageTexture = null;
        string statusText = string.Empty;
        string urlProfileImage = string.Empty;
        
        // A successful reply is only logged, and only in debug mode.
        if (!string.IsNullOrEmpty(result.Error))
        {
            statusText = "Error Response:\n" + result.Error;
        }
        else if(GlobalManager.instance.isDebugMode)
        {
            Debug.Log("result : " +  result.RawResult);
        }
    }

    private void FeedPostedToFacebook(IResult result)
    {
        Texture2D fbProfileImageTexture = null;
        string statusText = string.Empty;
        string urlProfileImage = string.Empty;

        if (string.IsNullOrEmpty(result.Error))
        {
            string data = result.RawResult;
            
            if(string.Compare(data, string.Empty) != 0)
            {
                // Carriage returns and tabs are stripped before SimpleJSON parses the reply; every
                // JSON callback here does the same.
                if(data.Contains("\r"))
                {
                    data = data.Replace("\r", string.Empty);
                }
                if(data.Contains("\t"))
                {
                    data = data.Replace("\t", string.Empty);
                }
                JSONNode parsedData = JSON.Parse(data);
                // Only the exact string true counts as cancelled; any other value, including a
                // missing key, leads to FeedShareToFacebook.
                if(string.Compare(parsedData["cancelled"].Value, "true") != 0)
                {
                    FeedShareToFacebook();
                }
            }
        }
        else
        {
            statusText = "Error Response:\n" + result.Error;
        }
    }

    public void FeedShareToFacebook()
    {
    }
    #endregion

    #region Screenshot Post
    public void PostScreenshotToFacebook(string fieldName, byte[] dataToSave, string fileName)
    {
        WWWForm wwwForm = new WWWForm();
        // The bytes go under the caller's field name and file name, with one extra text field in
        // the same form; the reply is handled in ScreenshotPostedToFacebook.
        wwwForm.AddBinaryData(fieldName, dataToSave, fileName);

        wwwForm.AddField("Kabut Dunia", "Download sekarang juga dan buka kabut dunia milikmu sendiri!!");

        FB.API("me/photos", HttpMethod.POST, ScreenshotPostedToFacebook, wwwForm);
    }

    #endregion
    
    #region Scores
    public void GetFacebookProfileData()
    {
        // @Params : fields : name, email, birthday, gender, picture (.width(int).height(int))

        string query = "/me?fields=name,email,birthday,gender,picture.width(110).height(110){url}";
        FB.API(query, HttpMethod.GET, FetchFacebookProfileCallback);
    }

    public void GetFacebookFriendsHighScoreData()
    {
        string query = "/me?fields=friends{id,name,picture.width(80).height(80){url},installed}";
        FB.API(query, HttpMethod.GET, FetchFacebookFriendsHighScoreCallback);
    }

    public void GetFacebookInviteFriendsData()
    {
        // limit(5) caps the list at five friends; the callback reads id, name and picture.data.url
        // from friends.data.
        string query = "/me?fields=friends.limit(5){id,name,picture.width(80).height(80){url},invitable_friends}";
        FB.API(query, HttpMethod.GET, FetchFacebookInviteFriendsCallback);
    }

    public void PostScoresToFacebook(int val)
    {
        // Same macOS editor debug skip as ConnectFb.
        if (Application.platform == RuntimePlatform.OSXEditor && GlobalManager.instance.isDebugMode)
        {
            return;
        }

        Dictionary<string, string> scoreData = new Dictionary<string, string>();
        // The score goes as a decimal string field; ScoresPostedToFacebook only logs the reply,
        // and only in debug mode.
        scoreData.Add("score", val.ToString());
        FB.API("/me/scores", HttpMethod.POST, ScoresPostedToFacebook, scoreData);
    }
    
    public void GetScoresFromFacebook()
    {
        // Skips when no Facebook ID is stored or the stored one is the string -1.
        if(string.IsNullOrEmpty(UserManager.instance.fbId) || string.Compare(UserManager.instance.fbId, "-1") == 0)
            return;
       
        string appId = "YOUR_FACEBOOK_APP_ID";
        // Asks the app's score list for each entry's score and user; ScoresReceivedFromFacebook
        // reads the data array.
        FB.API ("/" + appId + "/scores?fields=score,user.limit(5)", HttpMethod.GET, ScoresReceivedFromFacebook);
    }

    private void ScoresPostedToFacebook(IResult result)
    {
        if(GlobalManager.instance.isDebugMode)
        {
            Debug.Log("===== ScoresPostedToFacebook : " + result.RawResult);
        }
    }
    
    private void ScreenshotPostedToFacebook(IResult result)
    {
        string statusText = string.Empty;
        string urlProfileImage = string.Empty;

        if (string.IsNullOrEmpty(result.Error))
        {
            if (!urlProfileImage.Contains("/picture"))
            {
                statusText = "Success Response:\n" + result.RawResult;
            }
            else
            {
                statusText = "Success Response:\n";

            }
        }
        else
        {
            statusText = "Error Response:\n" + result.Error;
        }
    }

    private void ScoresReceivedFromFacebook(IResult result)
    {
        Debug.Log(result.RawResult);
        string data = result.RawResult;
        // Stopping by name only affects a coroutine started with that same string name.
        StopCoroutine("LoadLeaderboardFacebookImage");
        if (string.Compare(data, string.Empty) != 0)
        {
            if (data.Contains("\r"))
            {
                data = data.Replace("\r", string.Empty);
            }
            if (data.Contains("\t"))
            {
                data = data.Replace("\t", string.Empty);
            }
            JSONNode parsedData = JSON.Parse(data);
            // A reply with no data array is skipped; each entry's user id, name and score are read
            // as strings.
            if (parsedData["data"].AsArray != null)
            {
                JSONArray scoreList = parsedData["data"].AsArray;

                for (int i = 0; i < scoreList.Count; i++)
                {
                    string id = scoreList[i]["user"]["id"].Value;
                    string name = scoreList[i]["user"]["name"].Value;
                    string score = scoreList[i]["score"].Value;
                }
            }
        }
    }
    #endregion
    
    #region Fetch Facebook
    private void FetchFacebookProfileCallback(IResult result)
    {
        string data = result.RawResult;

        // An error answer holds no profile, so the stored one is kept.
        if (string.IsNullOrEmpty(result.Error) && string.Compare(data, string.Empty) != 0)
        {
            if (data.Contains("\r"))
            {
                data = data.Replace("\r", string.Empty);
            }
            if (data.Contains("\t"))
            {
                data = data.Replace("\t", string.Empty);
            }
            // Each field is read independently, so a missing one does not keep the others from
            // reaching UpdateFbProfile.
            JSONNode parsedData = JSON.Parse(data);
            string name = parsedData["name"].Value;
            string email = parsedData["email"].Value;
            string birthday = parsedData["birthday"].Value;
            string gender = parsedData["gender"].Value;
            // The picture url sits two levels down, under picture.data, matching the field
            // selection in GetFacebookProfileData.
            string picture = parsedData["picture"]["data"]["url"].Value;

            UserManager.instance.UpdateFbProfile(name, email, birthday, gender, picture);
        }
    }
    
    private void FacebookPermissionCallback(IResult result)
    {
        if(GlobalManager.instance.isDebugMode)
        {
            Debug.Log("result : " + result.RawResult);
        }
    }

    private void FetchFacebookFriendsHighScoreCallback(IResult result)
    {
    }

    private void FetchFacebookInviteFriendsCallback(IResult result)
    {
        
        Debug.Log(result.RawResult);
        string data = result.RawResult;
        if (string.Compare(data, string.Empty) != 0)
        {
            if (data.Contains("\r"))
            {
                data = data.Replace("\r", string.Empty);
            }
            if (data.Contains("\t"))
            {
                data = data.Replace("\t", string.Empty);
            }
            JSONNode parsedData = JSON.Parse(data);
            if (parsedData["friends"] != null)
            {
                if(parsedData["friends"]["data"].AsArray != null)
                {
                    JSONArray friendList = parsedData["friends"]["data"].AsArray;

                    // Each friend is only logged; the loop covers one returned page, at most five
                    // entries given the limit in the query.
                    for (int i = 0; i < friendList.Count; i++)
                    {
                        string id = friendList[i]["id"].Value;
                        string name = friendList[i]["name"].Value;
                        string url = friendList[i]["picture"]["data"]["url"].Value;
                        Debug.Log("temp id : " + id + ", name : " + name + ", url : " + url);
                    }
                }
            }
        }
      
   }

    public void DisplayInviteFacebookFriendDialog()
    {
    }
    
    public void DisplayRequestFacebookFriendDialog()
    {
    }
    #endregion

    #region Misc
    public void CheckFbPermissions()
    {
        // The reply is only logged, and only in debug mode.
        FB.API ("/me/permissions", HttpMethod.GET, FacebookPermissionCallback);
    }


    #endregion

    #region Profile Pic
    public void LoadProfilePic()
    {
    }


    public void StopLoadingLeaderboardProfilePic()
    {
        // Like the stop in ScoresReceivedFromFacebook, this acts only on a coroutine started by
        // this exact name.
        StopCoroutine("LoadLeaderboardProfilePic");
    }

    public void LoadLeaderboardProfilePic(int num, string pPicUrl)
    {
        if(string.IsNullOrEmpty(pPicUrl))
            return;
    }

    IEnumerator LoadFacebookImage(string imageUrl, UITexture tex) 
    {
        Texture2D facebookTexture = null;
        // A failed download ends the coroutine without touching tex; a successful one sets
        // tex.mainTexture, waits one frame and then leaves the loop because the texture is now
        // set.
        do
        {
            WWW imageRequest = new WWW(imageUrl);
            yield return imageRequest;
            
            if (string.IsNullOrEmpty(imageRequest.error))
            {
                // store the retrieved texture.
                facebookTexture = imageRequest.texture;
                Debug.Log("--- texture : " + facebookTexture);
                tex.mainTexture = facebookTexture ;
            }
            else
            {
                yield break;
            }
            yield return 0;
        } while (facebookTexture == null);
    }

    public IEnumerator LoadLeaderboardFacebookImage(string imageUrl, UITexture[] texture, int num)
    {
        Debug.Log("LoadLeaderboardFacebookImage ");
        Texture2D facebookTexture = null;
        do
        {
            // Same as LoadFacebookImage but writes slot num of the array, so num must be a valid
            // index; ScoresReceivedFromFacebook can stop it only if it was started by this name.
            WWW imageRequest = new WWW(imageUrl);
            yield return imageRequest;
            if (string.IsNullOrEmpty(imageRequest.error))
            {
                // store the retrieved texture.
                facebookTexture = imageRequest.texture;
                texture[num].mainTexture = facebookTexture;
            }
            else
            {
                yield break;
            }
            yield return 0;
        } while (facebookTexture == null);
        
    }
    #endregion
}
