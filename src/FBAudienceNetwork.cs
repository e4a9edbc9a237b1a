using AudienceNetwork;
using UnityEngine;

public class FBAudienceNetwork : MonoBehaviour {

	public static FBAudienceNetwork instance;
	private AdView adView;
	bool isAdviewLoaded;
	private InterstitialAd interstitialAd;
	bool isInterstitialLoaded;

	public NativeAd nativeAd;
	bool isNativeLoaded;

	public string fbBannerId;
	public string fbInterstitialId;
	public string fbNativeId;

	public string linkNativeIndication;

	public float currentTimeSinceLastBannerCreationAttempt;
	public float currentTimeSinceLastInterstitialCreationAttempt;
	public float currentTimeSinceLastNativeCreationAttempt;

	public float maxTimeToRefreshNativeAd = 30f;

	public Camera camera;
	public bool isshown = false;

	void Awake()
	{
		if(instance != null && instance != this )
		{
			Destroy (this.gameObject);
			return;
		}else{
			instance = this;
		}
		
		
		linkNativeIndication = "|fan-native|";

	}


	// Use this for initialization
	void Start () 
	{
	}
	
	public void Init()
	{
		CreateBanner ();
		CreateInterstitial ();
		CreateNative ();
	}

	// Update is called once per frame
	void Update () 
	{
		
		if(!isAdviewLoaded)
		{
			currentTimeSinceLastBannerCreationAttempt -= Time.deltaTime;
			if(currentTimeSinceLastBannerCreationAttempt < 0)
			{
				// CreateBanner returns early while adView exists, so the stale view must be
				// disposed and nulled first or no retry would happen.
				if (adView != null) {
					adView.Dispose ();
					adView = null;
				}
				
				CreateBanner ();

			}			
		}

		if(!isInterstitialLoaded)
		{
			currentTimeSinceLastInterstitialCreationAttempt -= Time.deltaTime;
			if(currentTimeSinceLastInterstitialCreationAttempt < 0)
			{
				CreateInterstitial ();
			}
		}

		if(!isNativeLoaded)
		{
			currentTimeSinceLastNativeCreationAttempt -= Time.deltaTime;
			if(currentTimeSinceLastNativeCreationAttempt < 0)
			{
				CreateNative ();
				
			}
		}

	}

	public void CreateBanner()
	{
		//dont create banner if there is existing one..
		if (adView != null) {
			return;	
		}
		
		// The native refresh interval is reused as the banner retry delay.
		currentTimeSinceLastBannerCreationAttempt = this.maxTimeToRefreshNativeAd;

		adView = new AdView(fbBannerId, AdSize.BANNER_HEIGHT_50);
		
		adView.Register(this.gameObject);
		
		// Set delegates to get notified on changes or when the user interacts with the ad.
		adView.AdViewDidLoad = (delegate() {
			Debug.Log ("Ad view loaded.");
			isAdviewLoaded = true;
			isshown = false;
			ShowAdBanner(); //load then show
		});
		adView.AdViewDidFailWithError = (delegate(string error) {
			Debug.Log ("Ad view failed to load with error: " + error);
		});
		adView.AdViewWillLogImpression = (delegate() {
			Debug.Log ("Ad view logged impression.");
		});
		adView.AdViewDidClick = (delegate() {
			Debug.Log ("Ad view clicked.");
		});
		
		// Initiate a request to load an ad.
		adView.LoadAd();
		
		
	}

	public void ShowAdBanner()
	{
		// Right after CreateBanner the new view can't be loaded yet, so this path only starts
		// another load.
		if(adView == null)
		{
			CreateBanner();
		}
		
		if (isAdviewLoaded) 
		{
			Debug.Log ("-------- Displaying FB Banner");
			Debug.Log ("shown=================");
			adView.Show(0);
			isshown = true;
			Debug.Log ("-------- after Displaying FB Banner");
		}else
		{
			Debug.Log ("-------- FB Banner is not loaded");
			adView.LoadAd();
		}
	}


	////=================================================================
	//
	//		interstitial ads ops
	//
	//=================================================================

	public void CreateInterstitial()
	{

		// Resets the retry timer so Update doesn't recreate the interstitial while this request is
		// pending.
		currentTimeSinceLastInterstitialCreationAttempt = this.maxTimeToRefreshNativeAd;
		// Create the interstitial unit with a placement ID (generate your own on the Facebook app settings).
		// Use different ID for each ad placement in your app.
		// Note: The ID is different from the one that you normally see in the Facebook app settings, 
		// whose length should be 15 characters. Here the ID is longer because we added extra code manually 
		// in the Unity plugin to append the app's ID. This is to differentiate it from the ID used in the 
		// native APIs such as objc and java, preventing cross-platform integration error.
		if (interstitialAd != null) {
			interstitialAd.Dispose ();
		}
		interstitialAd = new InterstitialAd(fbInterstitialId);
		// Set delegates to get notified on changes or when the user interacts with the ad.
		interstitialAd.Register(this.gameObject);
		interstitialAd.InterstitialAdDidLoad = (() => {
			Debug.Log("Interstitial ad loaded.");
			isInterstitialLoaded = true;
		});
		interstitialAd.InterstitialAdDidFailWithError = ((string error) => {
			Debug.Log("Interstitial ad failed to load with error: " + error);
		});
		interstitialAd.InterstitialAdWillLogImpression = (() => {
			Debug.Log("Interstitial ad logged impression.");
		});
		interstitialAd.InterstitialAdDidClick = (() => {
			Debug.Log("Interstitial ad clicked.");
		});
		
		// Initiate the request to load the ad.
		interstitialAd.LoadAd();
	}

	public bool ShowInterstitial()
	{
		if (isInterstitialLoaded)
		{
			interstitialAd.Show();
			isInterstitialLoaded = false;
			Debug.Log ("==== Displaying FB Interstitial");
			return true;
		}
		else
		{
			Debug.Log("Ad not loaded. Click load to request an ad.");
			interstitialAd.LoadAd();
			return false;
		}
	}

	////=================================================================
	//
	//		interstitial ads event handlers
	//
	//=================================================================

	public bool IsInterstitialLoaded()
	{
		
		return isInterstitialLoaded;
	}
	
	
	public void LoadInterstitial()
	{
		if(interstitialAd == null)
		{
			CreateInterstitial();
		}else{
			interstitialAd.LoadAd();
		}
	}


	public void CreateNative()
	{
		Debug.Log ("create native ===================");
		currentTimeSinceLastNativeCreationAttempt = this.maxTimeToRefreshNativeAd;
		if (nativeAd != null) {
			nativeAd.Dispose ();
		}
		// The load callback reads this request's own ad, even after a retry has replaced the field.
		NativeAd theNativeAd = nativeAd = new NativeAd(fbNativeId);
		// The camera is used for the impression check of the native ad's GameObject.
		nativeAd.RegisterGameObjectForImpressionTest(this.gameObject, camera);
		nativeAd.NativeAdDidLoad = (() => {
			Debug.Log("========= Native ad loaded.");
			this.isNativeLoaded = true;

			// The click URL is the marker, so the lists and HeaderBannerItem route native clicks
			// through the SDK.
			AdHelper theAd = new AdHelper(theNativeAd.IconImageURL, theNativeAd.CoverImageURL, linkNativeIndication, theNativeAd.Title, theNativeAd.SocialContext, theNativeAd.CallToAction);

			AdWrapperManager.instance.AddNewNativeAd(theAd);

		});
		nativeAd.NativeAdDidFailWithError = ((string error) => {
			Debug.Log("========= Native ad failed to load with error: " + error);
		});
		nativeAd.NativeAdWillLogImpression = (() => {
			Debug.Log("========= Native ad logged impression.");
		});
		nativeAd.NativeAdDidClick = (() => {
			Debug.Log("========= Native ad clicked.");
		});
		
		// Initiate a request to load an ad.
		nativeAd.LoadAd();	
	}

	public bool IsNativeLoaded()
	{
		return isNativeLoaded;
	}

	public void LoadNative()
	{
		nativeAd.LoadAd ();
	}

	void OnDestroy ()
	{
		if (adView) {
			adView.Dispose ();
		}
		Debug.Log ("AdViewTest was destroyed!");
		
		
		if (interstitialAd != null) {
			interstitialAd.Dispose ();
		}
		Debug.Log ("InterstitialAdTest was destroyed!");
		
		
		
		
		if (nativeAd != null) {
			nativeAd.Dispose ();
		}
		Debug.Log ("Native ad was destroyed!");
	}
}
