/*
 * Singleton that fills a recycled winners-list row from the ContentManager.redeemersHelper entry
 * at a given index. The row gets the entry's title, body, action name and a 1-based number. A
 * sponsored label appears for the native ad entry, and the logo is loaded by a coroutine tracked
 * on the row.
 */
using UnityEngine;

using UnityEngine.UI;

public class SpecialMenuWinnersManager : MonoBehaviour {
    
    public static SpecialMenuWinnersManager instance;

    public SpecialMenuWinnersItem[] itemHelper;
    public UIPanel uiPanel;
    
    // Use this for initialization
    void Awake() {
        
        if(instance != null && instance != this) {
            Destroy(gameObject);
            return;
        }
        instance = this;
        
    }
    
    // Use this for initialization
    void Start () {
    }
    
    // Update is called once per frame
    void Update () {
    }
    
    public void UpdateItem(SpecialMenuWinnersItem theItem, int index) {

        // An index out of range, or a null row, leaves the row unchanged.
        if(index < 0 || 
            index >= ContentManager.instance.redeemersHelper.Count ||
            theItem == null) {
            return;
        }

        HeaderBannerContent currWinnerContent = ContentManager.instance.redeemersHelper[index];
        theItem.headerBannerContent = currWinnerContent;

        MiscHelper.instance.ChangeText(theItem.textTitle, currWinnerContent.title);
        MiscHelper.instance.ChangeText(theItem.textBody, currWinnerContent.body);
        MiscHelper.instance.ChangeText(theItem.textAction, currWinnerContent.actionName);
        MiscHelper.instance.ChangeText(theItem.textNumber, (index + 1).ToString());

        // The label shows when the entry's webUrl equals the native ad indication link. Each such
        // bind reports an ad impression, so a sponsored row that scrolls back into view reports
        // again.
        theItem.textSponsored.gameObject.SetActive(string.Compare(currWinnerContent.webUrl, FBAudienceNetwork.instance.linkNativeIndication) == 0);
        if(theItem.textSponsored.gameObject.activeSelf) {
            FBAudienceNetwork.instance.nativeAd.ProcessImpressionExternal();
        }

        // A recycled row's earlier logo load is stopped, so it cannot finish over this entry.
        if(theItem.logoCoroutine != null) {
            StopCoroutine(theItem.logoCoroutine);
            theItem.logoCoroutine = null;
        }

        if(!string.IsNullOrEmpty(currWinnerContent.logoImageUrl)) {
            // The coroutine is started on this manager so that the StopCoroutine above, also
            // called on this manager, can cancel it at the row's next bind.
            theItem.logoCoroutine = 
                StartCoroutine(ImageManager.instance.LoadAndCacheImage(
                    currWinnerContent.logoImageUrl,
                    theItem.textureLogo,
                    string.Empty,
                    0,
                    true));
        }
        else {
            // With no logo URL the texture is cleared, so the previous entry's logo does not stay
            // on the row.
            theItem.textureLogo.mainTexture = null;
        }
    }
}
