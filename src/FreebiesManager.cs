/*
 * Backs a panel with two freebie buttons, each configured through a type, an account name and an
 * id kept as a string. A click parses that id with int.Parse, which throws on an empty or
 * non-numeric value, and hands everything to ClickButton. ClickButton switches on the type: the
 * watch-ad case defers to ExtraCoinsManager, and each social case first requires a connection,
 * then opens the page and records the id in MenuManager.isRedeemingFreebies. A type with no case
 * only writes the log line.
 */
using UnityEngine;

public class FreebiesManager : MonoBehaviour {

	public UISprite spriteLeftTop;
	public UISprite spriteLeftBottom;
	public UISprite spriteRightTop;
	public UISprite spriteRightBottom;

	public UILabel textLeftTop;
	public UILabel textLeftAmount;
	public UILabel textRightTop;
	public UILabel textRightAmount;

	public FREEBIES_TYPE typeLeft;
	public FREEBIES_TYPE typeRight;
	public string accountNameLeft;
	public string accountNameRight;
	/// <summary>
	/// Numeric text; the click handlers parse it, so it must hold a valid integer.
	/// </summary>
	public string idLeft;
	public string idRight;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ClickButtonLeft(){
		ClickButton(typeLeft,accountNameLeft,int.Parse(idLeft));
	}

	public void ClickButtonRight(){
		ClickButton(typeRight,accountNameRight,int.Parse(idRight));
	}

	public void ClickButton(FREEBIES_TYPE theType, string theAccountName, int theId){
		Debug.Log("the type : "+theType+", id : "+theId);

		switch(theType){
		// No connection check or id recording happens here, because SelectWatchVideo checks the
		// connection itself.
		case FREEBIES_TYPE.FT_WATCH_AD:

			ExtraCoinsManager.instance.SelectWatchVideo();

			break;
		case FREEBIES_TYPE.FT_FACEBOOK:
			if(!CheckInternetConnection()){
				break;
			}
			
			SocialMediaManager.instance.OpenFacebookPage(theAccountName);
			// The id is recorded only after the page opens and only when online, so a failed
			// connection check leaves the previous value untouched.
			MenuManager.instance.isRedeemingFreebies = theId;

			break;
		case FREEBIES_TYPE.FT_INSTAGRAM:
			if(!CheckInternetConnection()){
				break;
			}

			SocialMediaManager.instance.OpenInstagram(theAccountName);
			MenuManager.instance.isRedeemingFreebies = theId;

			break;
		case FREEBIES_TYPE.FT_RATE:
			if(!CheckInternetConnection()){
				break;
			}

			// The rate case is the only one that records the id before opening the page.
			MenuManager.instance.isRedeemingFreebies = theId;
			SocialMediaManager.instance.OpenRateApp(theAccountName);

			break;
		case FREEBIES_TYPE.FT_TWITTER:
			if(!CheckInternetConnection()){
				break;
			}

			SocialMediaManager.instance.FollowTwitter(theAccountName);
			MenuManager.instance.isRedeemingFreebies = theId;
			break;
		case FREEBIES_TYPE.FT_YOUTUBE:
			if(!CheckInternetConnection()){
				break;
			}

			SocialMediaManager.instance.OpenYoutubeChannel(theAccountName);
			MenuManager.instance.isRedeemingFreebies = theId;

			break;
		}
	}

	/// <summary>
	/// Shows a popup and returns false when offline, so the caller opens no page and records no
	/// freebie id.
	/// </summary>
	bool CheckInternetConnection(){
		if(!GlobalManager.instance.IsInternetConnected()){
			if(UserManager.instance.IsEnglishVersion()){
				PopUpManager.instance.SetUpSingleButtonPopup("NO INTERNET","You need an internet connection to do this action!",string.Empty);
			}else{
				PopUpManager.instance.SetUpSingleButtonPopup("NO INTERNET","Anda harus memiliki koneksi internet yang aktif untuk bisa mengakses fitur ini.",string.Empty);
			}
			return false;
		}
		return true;
	}

}
