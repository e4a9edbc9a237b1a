/*
 * Holds the UI widgets and content of one header banner and handles a tap on it.
 */
using System;
using UnityEngine;

public class HeaderBannerItem : MonoBehaviour
{
	public UITexture textureBackground;
	public UISprite frameLogo;
	public UITexture textureLogo;
	public UILabel textTitle;
	public UILabel textBody;
	public UILabel textSponsored;
	public UILabel textAction;
	
	//Variables for storing incoming information from load coroutine
	public HeaderBannerContent headerBannerContent;
	public string urlLogo;
	public string urlBackground;
	
	public Coroutine logoCoroutine = null;
	public Coroutine backgroundCoroutine = null;
	
	public bool logoIsCached = false;
	public bool backgroundIsCached = false;
	
	void Start()
	{
	
	}
	
	void Update()
	{
				
	}
	
	public void ButtonPressed()
	{
		if(headerBannerContent == null)
		{
			return;
		}

		Debug.Log("button pressed");

		// The native marker is checked first, so a native ad's click goes to the Audience Network
		// SDK instead of being opened as a URL.
		if(headerBannerContent.webUrl.Contains(FBAudienceNetwork.instance.linkNativeIndication))
		{
			FBAudienceNetwork.instance.nativeAd.ProcessClickExternal();
			return;
		}else if(!string.IsNullOrEmpty(headerBannerContent.webUrl))
		{
			// Only links containing "://", "www" or "http" are opened; any other non-empty text
			// does nothing.
			if(headerBannerContent.webUrl.Contains("://")
				|| headerBannerContent.webUrl.Contains("www")
				|| headerBannerContent.webUrl.Contains("http"))
			{
				Application.OpenURL(headerBannerContent.webUrl);
				return;
			}	
		}
	}	
}
