/*
 * Keeps one AdMob manager alive per scene. At start it builds a bottom banner and an interstitial
 * from the stored ad unit ids, and it retries either load whenever the SDK reports a failure. Once
 * the banner has loaded, Update counts down a timer and calls Show on the banner again each time
 * the timer runs out. Ids from the server replace the stored ones through UpdateAdmobIdFromServer,
 * which rebuilds both ads. Interstitial state is tracked twice, by the SDK's IsLoaded and by
 * admobInterstitialLoaded, and both must be true before ShowInterstitial displays the ad.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;



public class AdmobManager : MonoBehaviour {

	public static AdmobManager instance;
	//banner
	public bool admobIsInit;
	
	public bool admobBannerLoaded;
	public string admobBannerId;
	
	
	public bool admobInterstitialLoaded;
	public string admobInterstitialId;
	
	public bool admobNativeLoaded;
	public string admobNativeId;

	public bool admobCustomNativeLoaded;
	public string admobCustomNativeId;
	public string admobCustomNativeTemplateId;
	
	public string admobBannerIdFromServer;
	public string admobInterstitialIdFromServer;
	public string admobNativeIdFromServer;
	public string admobCustomNativeIdFromServer;

	public float maxTimeToLoadBannerAd;
	public float maxTimeToLoadInterstitialAd;
	public float maxTimeToLoadNativeAd;
	public float maxTimeToLoadCustomNativeAd;

	private float currentTimeToLoadBannerAd;
	private float currentTimeToLoadInterstitialAd;
	private float currentTimeToLoadNativeAd;
	
	private float currentTimeToLoadCustomNativeAd;

	public BannerView bannerView; //bottom ng banner
	public InterstitialAd interstitialAd;
	
	
	void Awake()
	{
		// A second copy destroys its own GameObject and returns, so only the first instance stays
		// in instance.
		if(instance != null && instance != this )
		{
			Destroy (this.gameObject);
			return;
		}else{
			instance = this;
		}
	}
	
	// Use this for initialization
	void Start () {
		CreateBannerAndInterstitial ();
	}
	
	// Update is called once per frame
	void Update () {
		if (admobBannerLoaded == true)
		{
			currentTimeToLoadBannerAd -= Time.deltaTime;
			// The timer starts at zero, so the first frame after loading shows the banner again at
			// once; after that it fires every maxTimeToLoadBannerAd seconds.
			if (currentTimeToLoadBannerAd < 0)
			{
				currentTimeToLoadBannerAd = maxTimeToLoadBannerAd;
				RefreshBanner(); //banner refresher
			}
		
		}
	}

	////////////////////////////////////////////////
	//****call this after getting admob data from servager
	/////////////////////////////////////////////
	public void UpdateAdmobIdFromServer(string theBannerId, string theInterstitialId, string theNativeId, string theCustomNativeId)
	{
		//banner id
		if (string.Compare(theBannerId, admobBannerIdFromServer )== 0 && string.Compare(theInterstitialId, admobInterstitialIdFromServer) == 0 ) {
		}
		else 
		{

			// Nothing changes when both the banner and interstitial ids match the stored server
			// copies; otherwise an empty banner id still leaves everything as it was, even if the
			// interstitial id differs.
			if(!string.IsNullOrEmpty(theBannerId))
			{
				admobBannerId = theBannerId;
				admobBannerIdFromServer = theBannerId;
				
				//interstitial ad
				admobInterstitialId = theInterstitialId;
				admobInterstitialIdFromServer = theInterstitialId;
				
				// Rebuilding takes down the old banner and creates a new interstitial, both with
				// the new ids.
				CreateBannerAndInterstitial();
			}

		}

	}
	
	public void CreateBannerAndInterstitial()
	{
		CreateBanner ();
		CreateInterstitial ();
	}
	
	////=================================================================
	//
	//		banner ads ops
	//
	//=================================================================
	public void CreateBanner()
	{
		// A banner made for an earlier id is taken down first.
		if (this.bannerView != null)
		{
			this.bannerView.Destroy();
		}

		//banner
		this.bannerView = new BannerView(admobBannerId, AdSize.Banner, AdPosition.Bottom);

		//add event handler
		this.bannerView.OnAdLoaded += this.HandleOnAdLoaded;
		this.bannerView.OnAdFailedToLoad += this.HandleOnAdFailedToLoad;

		LoadBannerAd();
	}
	
	public void LoadBannerAd()
	{
		AdRequest request = new AdRequest.Builder().Build();
		this.bannerView.LoadAd(request);
	}
	
	public void RefreshBanner()
	{
		this.bannerView.Show();
		
	}
	
	public void HandleOnAdLoaded(object sender, EventArgs args)
	{
		admobBannerLoaded = true;
		RefreshBanner ();

	}
	
	/// <summary>
	/// Retries at once with a fresh request on each failure, with no delay or retry count.
	/// </summary>
	public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		//if failed reload
		LoadBannerAd();
		
	}
	
	//============================================================================
	//
	//		interstitial adds
	//
	//============================================================================

	public void CreateInterstitial()
	{
		// The field is set before LoadInterstitial runs, so the IsInterstitialLoaded call inside
		// it finds an ad and does not create another.
		interstitialAd = new InterstitialAd (admobInterstitialId);

		interstitialAd.OnAdLoaded += this.HandleOnInterstitialAdLoaded;
		interstitialAd.OnAdFailedToLoad += this.HandleOnInterstitialAdFailedToLoad;

		LoadInterstitial();
	}



	public void HandleOnInterstitialAdLoaded(object sender, EventArgs args)
	{
		
		admobInterstitialLoaded = true;
		//if inter loaded
		Debug.Log ("--- interstitial loaded");
		RefreshBanner();

	}
	
	public void HandleOnInterstitialAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		//if failed reload
		LoadInterstitial();
		Debug.Log ("--- interstitial failed to load: " + args.Message);
	}



	////=================================================================
	//
	//		interstitial ads ops
	//
	//=================================================================

	public bool IsInterstitialLoaded()
	{
		Debug.Log ("=====");
		
		// A null ad, as ShowInterstitial leaves it, is replaced here, which also starts its load;
		// the result stays false until the loaded callback fires.
		if(interstitialAd == null)
		{
			CreateInterstitial ();
			
			Debug.Log ("creating");
		}
		
		
		Debug.Log("interstitialAd.IsLoaded() : " + interstitialAd.IsLoaded());
		
		
		Debug.Log ("admobInterstitialLoaded : " + admobInterstitialLoaded);
		
		return interstitialAd.IsLoaded() && admobInterstitialLoaded;
	}
	
	
	public void LoadInterstitial()
	{
		// Skips the request while an ad is already loaded and flagged.
		if(!IsInterstitialLoaded())
		{
			AdRequest request = new AdRequest.Builder().Build();
			interstitialAd.LoadAd(request);
		}
	}
	
	public void ShowInterstitial()
	{
		if(!IsInterstitialLoaded())
		{
			// Nothing is shown on this call; a later call can show the ad once it has loaded.
			LoadInterstitial();
			Debug.Log ("++++++ Loading Admob Interstitial");


		}else{

				interstitialAd.Show();
				admobInterstitialLoaded = false;
				// A shown interstitial is used up; the next request creates a new one.
				interstitialAd = null;



		}
	}
}
