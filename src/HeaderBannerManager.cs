/*
 * Rotates a single header banner widget through a list of banner entries, advancing automatically
 * on a timer when there is more than one entry and on demand through next and previous calls. Each
 * switch refills the widget only when the entry changed, stops pending image loads and reports an
 * impression for ad entries. The list starts with one placeholder entry and is rebuilt from a flat
 * server array, keeping or creating an ad entry in front of the server entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeaderBannerManager : MonoBehaviour {

    public static HeaderBannerManager instance;

    #region Public variables
    /// <summary>
    /// Seconds each banner stays before auto-advance; currentTimeToScroll counts down from it.
    /// </summary>
    public float maxTimeToScroll = 2;
    public float currentTimeToScroll;
    public List<HeaderBannerContent> bannerContentList;
    public HeaderBannerItem bannerContentObject;
    /// <summary>
    /// Index into bannerContentList of the entry on screen.
    /// </summary>
    public int currentItemShown;
    public bool isLoadedFromServer;
    #endregion 

    #region Unity Boiler-plate codes
    // Use this for initialization
    void Awake () {
        if( instance != null && instance != this) {
            Destroy(this.gameObject);
            return;
        }
        instance = this;

        // Starting with one placeholder keeps index 0 valid for the first display in Start.
        bannerContentList = new List<HeaderBannerContent>();
        currentItemShown = 0;

        HeaderBannerContent dummyBannerA = new HeaderBannerContent(1, "link url", string.Empty, "Title A", "Description banner A", string.Empty);
        bannerContentList.Add(dummyBannerA);
    }

    void Start () {
        UISprite theSprite = bannerContentObject.GetComponent<UISprite>();

        currentTimeToScroll = maxTimeToScroll;

        UpdateBannerContent(bannerContentObject.gameObject, 0);
    }

    void Update () {
        // Auto-advance needs at least two entries; the timer is refilled inside
        // UpdateIteratorNumber when the banner changes.
        if (bannerContentList.Count > 1 && currentTimeToScroll > 0) {
            currentTimeToScroll -= Time.deltaTime;
            if (currentTimeToScroll < 0) {
                GoToNextBanner();
            }
        }
	}
    #endregion

    #region Custom functions
    public void GoToNextBanner () {
        UpdateIteratorNumber();
        UpdateBannerContent(bannerContentObject.gameObject, currentItemShown);
    }

    public void GoToPrevBanner () {
        UpdateIteratorNumber(-1);
        UpdateBannerContent(bannerContentObject.gameObject, currentItemShown);
    }

    /// <summary>
    /// Wraps in both directions: with three entries, +1 from 2 gives 0 and -1 from 0 gives 2.
    /// Manual moves also refill the timer, restarting the countdown.
    /// </summary>
    void UpdateIteratorNumber (int theVal = 1) {
        currentItemShown += theVal;
        if (currentItemShown >= bannerContentList.Count) {
            currentItemShown = 0;
        }
        if (currentItemShown < 0) {
            currentItemShown = bannerContentList.Count - 1;
        }

        currentTimeToScroll = maxTimeToScroll;
    }

    public void UpdateBannerContent (GameObject obj, int itemManagerNum) {
        HeaderBannerItem hbi = obj.GetComponent<HeaderBannerItem>();
        
        if (hbi != null) {
            // The widget is redrawn only when the entry differs from the one it already shows.
            if (hbi.headerBannerContent != bannerContentList[itemManagerNum]) {
                // Pending image loads for the previous entry are stopped so they cannot write into
                // the widget after the switch.
                if (hbi.logoCoroutine != null) {
                    StopCoroutine (hbi.logoCoroutine);
                    hbi.logoCoroutine = null;
                }
                if (hbi.backgroundCoroutine != null) {
                    StopCoroutine (hbi.backgroundCoroutine);
                    hbi.backgroundCoroutine = null;
                }

                MiscHelper.instance.ChangeText (hbi.textTitle, bannerContentList[itemManagerNum].title);
                MiscHelper.instance.ChangeText (hbi.textBody, bannerContentList[itemManagerNum].body);

                // An entry counts as an ad when its webUrl contains the native-ad marker; showing
                // one records an impression and reveals the sponsored and action labels.
                bool isAds = bannerContentList[itemManagerNum].webUrl.Contains(FBAudienceNetwork.instance.linkNativeIndication);
                if (isAds) {
                    FBAudienceNetwork.instance.nativeAd.ProcessImpressionExternal();
                }
                hbi.textSponsored.gameObject.SetActive(isAds);
                hbi.textAction.gameObject.SetActive(isAds);
                MiscHelper.instance.ChangeText (hbi.textAction, bannerContentList[itemManagerNum].actionName);

                // With no logo URL the logo widgets are hidden and the old texture is cleared
                // rather than left showing.
                bool hasLogo = !string.IsNullOrEmpty(bannerContentList[itemManagerNum].logoImageUrl);
                hbi.textureLogo.gameObject.SetActive(hasLogo);
                hbi.frameLogo.gameObject.SetActive(hasLogo);
                if (hasLogo) {
                    hbi.logoCoroutine = StartCoroutine(ImageManager.instance.LoadCachedImage(bannerContentList[itemManagerNum].logoImageUrl, hbi.textureLogo));
                } else {
                    hbi.textureLogo.mainTexture = null;
                }

                hbi.headerBannerContent = bannerContentList[itemManagerNum];
            }
        }
    }

    public void UpdateBannerList (int totalBanner, SimpleJSON.JSONArray bannerListArray) {
        // A null array or a non-positive total leaves the current list untouched; totalBanner is
        // otherwise only this gate.
        if (bannerListArray != null && totalBanner > 0) {
            
            HeaderBannerContent fbAd = null;
            // The first entry containing the marker is kept and put first in the rebuilt list.
            for (int i = 0; i < bannerContentList.Count; i++) {
                if (bannerContentList[i].webUrl.Contains(FBAudienceNetwork.instance.linkNativeIndication)) {
                    fbAd = bannerContentList[i];
                    break;
                }
            }
            // An entry whose webUrl equals the marker exactly is put back at index 0 after the
            // rebuild, ahead of everything else, unless it is the entry already kept above.
            HeaderBannerContent localNativeData = bannerContentList.Find (x => string.Compare(x.webUrl, FBAudienceNetwork.instance.linkNativeIndication) == 0);

            bannerContentList.Clear();

            if (fbAd != null) {
                bannerContentList.Add(fbAd);
            } else {
                // With no such entry, the first ad from AdWrapperManager becomes a banner with
                // index -1; with no ads either, the list holds only server entries.
                if (AdWrapperManager.instance.adList.Count > 0) {
                    AdHelper theAdHelper = AdWrapperManager.instance.adList[0];
                    HeaderBannerContent facebookContent = new HeaderBannerContent (-1, theAdHelper.urlClick, theAdHelper.urlLogo, theAdHelper.textTitle, theAdHelper.textBody, theAdHelper.textAction);
                    bannerContentList.Add(facebookContent);
                }
            }
            
            // Each banner uses five consecutive array elements: index, title, body, image and
            // webUrl. The four inner i++ plus the loop's own step move i by five, so ten elements
            // give two banners.
            for (int i = 0; i < bannerListArray.Count; i++) {
                List<int> picNumList = new List<int>();

                string theIndex = MiscHelper.instance.GetStringFromDatabase(bannerListArray[i++].Value);
                string title = MiscHelper.instance.GetStringFromDatabase(bannerListArray[i++].Value);
                string body = MiscHelper.instance.GetStringFromDatabase(bannerListArray[i++].Value);
                string image = MiscHelper.instance.GetStringFromDatabase(bannerListArray[i++].Value);
                string webUrl = MiscHelper.instance.GetStringFromDatabase(bannerListArray[i].Value);

                // The index field must parse as an integer, or int.Parse throws.
                HeaderBannerContent bannerContent = new HeaderBannerContent (int.Parse(theIndex), webUrl, image, title, body, string.Empty);
                bannerContentList.Add(bannerContent);
            }

            if (localNativeData != null && localNativeData != fbAd) {
                bannerContentList.Insert(0, localNativeData);
            }
        }
    }

    public void AddAdsToBannerList () {
    }
    #endregion
}
