/*
 * One row in the winners list. ClickMe forwards a click to the native ad only when the banner's
 * web URL contains the link-indication string.
 */
using UnityEngine;

public class SpecialMenuWinnersItem : MonoBehaviour {

	public UISprite frameLogo;
	public UITexture textureLogo;
	public UILabel textTitle;
	public UILabel textBody;
	public UILabel textNumber;
	public UILabel textSponsored;
	public UILabel textAction;
	public HeaderBannerContent headerBannerContent;

	public string urlLogo;

	public Coroutine logoCoroutine;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ClickMe() {
				if (headerBannerContent.webUrl.Contains (FBAudienceNetwork.instance.linkNativeIndication)) {
						FBAudienceNetwork.instance.nativeAd.ProcessClickExternal ();
				}
		}
}
