/*
 * Coordinates ads from three networks: AdMob and Audience Network interstitials, Audience Network
 * banners and native ads, and Unity Ads videos. Game code reports page views and actions here, and
 * counters decide when to request an interstitial and, every so often, to try a rewarded video
 * instead. Interstitial requests prefer a loaded AdMob ad, then a loaded Audience Network ad, and
 * otherwise preload both. Native ads arrive as AdHelper records and are copied into the content
 * lists and the header banner list as HeaderBannerContent entries with id -1. Finished Unity
 * videos grant rewards through ServerManager or the spin wheel.
 */
using System.Collections;
using System.Collections.Generic;
using AudienceNetwork;
using UnityEngine;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;

/// <summary>
/// Plain record of one native ad's logo and cover image URLs, click link and texts.
/// </summary>
public class AdHelper
{
	public string urlLogo;
	public string urlBackground;
	public string urlClick;
	public string textTitle;
	public string textBody;
	public string textAction;
	
	public AdHelper(string theLogo, string theBg, string theClick , string theTitle, string theBody, string theAction)
	{
		this.urlLogo = theLogo;
		this.urlBackground = theBg;
		this.urlClick = theClick;
		this.textTitle = theTitle;
		this.textBody = theBody;
		this.textAction = theAction;
	}
}

public class AdWrapperManager : MonoBehaviour {

	//=================================================================
	//
	//         Manages :
	//			- Unity ads
	//			- Admob ads
	//			- Facebook ad
	//
	//=================================================================
	public static AdWrapperManager instance;//singleton pattern
	//intertisial reward
	public int currentDetailsCounter;
	public int maxDetailsCounterToShowAd = 7;
	
	public string unityGameAdId = "YOUR_UNITY_GAME_ID"; // Replace with your game ID

	/// <summary>
	/// Newest-first history of native ads, capped by AddNewNativeAd.
	/// </summary>
	public List<AdHelper> adList;

	public float minShowAdSecond;
	public float maxShowAdSecond;
	
	public float nextShowAdSecond;
	public float pointWatchInterstitialBannerInsteadOfVideo;
	public bool isFinishedWatchingUnityAdVideo;
	public bool isUsingBannerInsteadOfVideo;

	public int totalNumWithoutVideo;
	public int currentNumWithoutVideo;
	void Awake()
	{
		if(instance != null && instance != this )
		{
			Destroy (this.gameObject);
			return;
		}else{
			instance = this;
		}

		adList = new List<AdHelper> ();

		// These fixed defaults overwrite any Inspector values; the counter is then filled from
		// totalNumWithoutVideo, so five actions pass before a video is tried.
		nextShowAdSecond = 300;
		totalNumWithoutVideo = 5;
		ResetCurrentVideoCounter ();
	}

	void GetNextShowAdSecond()
	{
		nextShowAdSecond = Random.Range(minShowAdSecond, maxShowAdSecond);
	}

	// Use this for initialization
	void Start () {
		Init ();
	}

	//admob and facebook
	public void Init()
	{
		InitUnityAd ();
		RequestInterstitialAd ();
	}

	// Update is called once per frame
	void Update () {
	}

	public void AddNewNativeAd(AdHelper theAd)
	{
		// The cap keeps at most six entries: a list of six drops its last item before the insert
		// and is back to six afterwards, while a list of five just grows to six.
		if (this.adList.Count > 5)
		{
			this.adList.RemoveAt(this.adList.Count - 1);
		}

		this.adList.Insert(0, theAd);

		// Id -1 is what marks the native entry in the header banner list.
		HeaderBannerContent newBannerContent = new HeaderBannerContent(-1, theAd.urlClick, theAd.urlLogo, theAd.textTitle, theAd.textBody, theAd.textAction);
		
		// Native entries go only into lists that already hold content, so an empty list stays
		// empty.
		if (ContentManager.instance.redeemersHelper.Count > 0)
		{
			// The native ad's click URL is the marker, so this finds the native entry added before.
			HeaderBannerContent tempContent = ContentManager.instance.redeemersHelper.Find(x => string.Compare(x.webUrl, FBAudienceNetwork.instance.linkNativeIndication) == 0);
			
			if(tempContent == null){
				ContentManager.instance.redeemersHelper.Insert(0, newBannerContent);
			}else{
				tempContent.Update(newBannerContent);
			}
		}
		
		if (ContentManager.instance.topScorerList.Count > 0)
		{
			HeaderBannerContent tempContent = ContentManager.instance.topScorerList.Find(x => string.Compare(x.webUrl, FBAudienceNetwork.instance.linkNativeIndication) == 0);
			
			if(tempContent == null){
				ContentManager.instance.topScorerList.Insert(0, newBannerContent);
			}else{
				tempContent.Update(newBannerContent);
			}
		}
		
		if (HeaderBannerManager.instance.bannerContentList.Count > 0)
		{
			// The old native entry is removed and the new one appended, so right after this call
			// the native banner sits last.
			HeaderBannerContent tempContent = HeaderBannerManager.instance.bannerContentList.Find
				(
					x => x.bannerId == -1
					
				);
			
			if(tempContent != null){
				HeaderBannerManager.instance.bannerContentList.Remove(tempContent);
			}
			
			HeaderBannerManager.instance.bannerContentList.Add(newBannerContent);
		}
	}

	public int UpdateAndReturnAdIterator(int theVal)
	{
		// Advances a wrapping index into adList: with three ads, 1 gives 2 and 2 wraps to 0.
		if(this.adList.Count <= (theVal+1))
		{
			return 0;
		}else{
			return theVal + 1;
		}
	}

	public void UpdateVideoCounter(bool isSlotGame = false)
	{
		// Counts actions down from totalNumWithoutVideo. With 5, four calls request an
		// interstitial, and the fifth tries a rewarded video, falls back to an interstitial when
		// none is ready, then refills the count.
		this.currentNumWithoutVideo--;
		if(this.currentNumWithoutVideo <= 0)
		{
			if(!IsVideoRewardedShown())
			{
				RequestInterstitialAd();
			}
			ResetCurrentVideoCounter();
		}else{
			RequestInterstitialAd();
		}
	}

	public void ResetCurrentVideoCounter()
	{
		this.currentNumWithoutVideo = this.totalNumWithoutVideo;
	}

	public void SetTotalVideoCounter(int val)
	{
		this.totalNumWithoutVideo = val;
	}

	private void InitUnityAd () {
		if (!Advertisement.isSupported) {
			Debug.LogWarning("Unity Ads is not supported on the current runtime platform.");
			return;
		}
		
		if (Advertisement.isInitialized) {
			Debug.LogWarning("Unity Ads is already initialized.");
			return;
		}
		
		if (string.IsNullOrEmpty(unityGameAdId)) {
			Debug.LogError("The game ID value is not set. A valid game ID is required to initialize Unity Ads.");
			return;
		}
		
		// Perform a final sanity check for test mode and related requirements
		if (!Debug.isDebugBuild) {
			Debug.LogWarning("Development Build must be enabled in Build Settings to enable test mode for Unity Ads.");
		}
		
		// Initialize Unity Ads with the game ID and the current test mode setting.
		bool testMode = Debug.isDebugBuild;
		
		if(GlobalManager.instance.isDebugMode)
		{

			Debug.Log (string.Format ("Precheck done. Initializing Unity Ads for game ID {0} with test mode {1}...", unityGameAdId, testMode ? "enabled" : "disabled"));
		}

		// Test mode follows the build type, so debug builds get test ads.
		Advertisement.Initialize(unityGameAdId, testMode);
		StartCoroutine(LogWhenUnityAdsIsInitialized());
	}
	
	IEnumerator LogWhenUnityAdsIsInitialized () {
		yield break;
	}

	public void AddPageViews()
	{
		currentDetailsCounter ++;
		// With the default of 7, every seventh page view requests an interstitial and restarts the
		// count.
		if (currentDetailsCounter >= maxDetailsCounterToShowAd) 
		{
			currentDetailsCounter = 0;
			RequestInterstitialAd();
		}
	}

	public void RequestInterstitialAd()
	{
		if (AdmobManager.instance.IsInterstitialLoaded()) 
		{
			
			// After an AdMob ad is shown, an Audience Network interstitial is preloaded if none is
			// ready, so the next request has a fallback.
			AdmobManager.instance.ShowInterstitial();
			ReloadFacebookInterstitials();

		} else if (FBAudienceNetwork.instance.IsInterstitialLoaded()) {
			FBAudienceNetwork.instance.ShowInterstitial();
			AdmobManager.instance.LoadInterstitial();


		} else {
			// Neither network is ready, so nothing is shown now; both are asked to load for a
			// later request.
			ReloadFacebookInterstitials();
			AdmobManager.instance.LoadInterstitial ();

		}


		// Reached on every branch, so each request also shows or reloads the Audience Network
		// banner.
		FBAudienceNetwork.instance.ShowAdBanner();
	}

	bool IsVideoRewardedShown()
	{
		// Initialize the Ads service
		Advertisement.Initialize(unityGameAdId);
		
			// Check if the result is 'ready'
		if (Advertisement.IsReady("rewardedVideo")) {
			// Create empty ad options
			var options = new ShowOptions();
			
			// Assign a delegate to the resultCallback field. Our method will receive
			// a ShowResult enum value.
			options.resultCallback = HandleShowResult;
			
			// Show the ad using our ID.
			Advertisement.Show("rewardedVideo", options);

			// True only means the video was started; the reward comes later through
			// HandleShowResult.
			return true;

		}

		return false;
	}

	public void ShowRewardedAd()
	{
		// When no rewarded video is ready, the reward is granted at once without one: a pending
		// wheel spin runs, or the coin exchange is sent with arguments 0, 1 and an interstitial is
		// requested.
		if(!IsVideoRewardedShown())
		{
			if(SpinWheel.instance != null && SpinWheel.instance.targetNumber != -1) 
			{
				SpinWheel.instance.SpinTheWheel(SpinWheel.instance.targetNumber);
			}else{// -+-+- spin game ops
				ServerManager.instance.DBExchangeCoin(UserManager.instance.userId, 0, 1);
				
				RequestInterstitialAd();
			}
		}
	}

	void ReloadFacebookInterstitials()
	{
		if (!FBAudienceNetwork.instance.IsInterstitialLoaded()) 
		{
			FBAudienceNetwork.instance.LoadInterstitial ();
		}
	}
	
	public void ShowSkippableAd()
	{
		// Initialize the Ads service
		Advertisement.Initialize(unityGameAdId);
		
		// Check if the result is 'ready'
		if (Advertisement.IsReady("video")) {
			// Create empty ad options
			var options = new ShowOptions();
			
			// Assign a delegate to the resultCallback field. Our method will receive
			// a ShowResult enum value.
			options.resultCallback = HandleShowResult;
			
			// Show the ad using our ID.
			Advertisement.Show("video", options);
		}
	}
	
	void HandleShowResult(ShowResult result) {
		switch (result) {
		// Only a finished video leads to a reward; skips and failures are just logged.
		case ShowResult.Finished:
			Debug.Log("The ad was successfully shown.");


			isFinishedWatchingUnityAdVideo = true;



			VideoIsCompleted ();
			
			break;
		case ShowResult.Skipped:
			Debug.Log("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError("The ad failed to be shown.");
			break;
		}
	}

	public void VideoIsCompleted()
	{
		// Does nothing when no profile menu exists. With the extra coins panel open, the watch-ad
		// freebie is redeemed if it is listed. Otherwise a pending wheel spin runs, or the coin
		// exchange is sent with arguments 1, 0, the reverse of the no-video path in
		// ShowRewardedAd.
		if (ProfileMenuManager.instance != null) 
		{
			if(ProfileMenuManager.instance.extraCoinsManager.gameObject.activeSelf)
			{
				//-+-+- store
				FreebiesContent theFreebieContent = ContentManager.instance.freebiesList.Find(x => x.type == FREEBIES_TYPE.FT_WATCH_AD);
				if(theFreebieContent != null){
					ServerManager.instance.DBRedeemFreebies(UserManager.instance.userId, theFreebieContent.id);
				}
				
			}else{
				if(SpinWheel.instance != null && SpinWheel.instance.targetNumber != -1) 
				{
					SpinWheel.instance.SpinTheWheel(SpinWheel.instance.targetNumber);
				}else{
					//-+-+- watch ad ops
					ServerManager.instance.DBExchangeCoin(UserManager.instance.userId, 1, 0);
					
					RequestInterstitialAd();
				}
			}
		}

	}
	
}
