/*
 * Fills rows of the top scorer list from ContentManager.topScorerList, one entry per call, for
 * ScoreWrapContent as it recycles rows. Each call sets the labels and rank, marks and reports
 * sponsored entries, and replaces the row's logo load.
 */
using UnityEngine;

public class ScoreManager : MonoBehaviour
{
    public static ScoreManager instance;

    public UIPanel uiPanel;

    public ScoreItem[] itemHelper;

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
    }

    void Start()
    {
    }

    void Update()
    {
    }

    public void UpdateItem(ScoreItem theItem, int index)
    {
        // Out-of-range indexes and a missing row are ignored, and the row is left as it was.
        if (index < 0 || index >= ContentManager.instance.topScorerList.Count ||
            theItem == null)
        {
            return;
        }

        HeaderBannerContent content = ContentManager.instance.topScorerList[index];

        MiscHelper.instance.ChangeText(theItem.textTitle, content.title);
        MiscHelper.instance.ChangeText(theItem.textBody, content.body);
        MiscHelper.instance.ChangeText(theItem.textAction, content.actionName);
        // The rank shown is one-based, so index 0 shows "1".
        MiscHelper.instance.ChangeText(theItem.textNumber, (index + 1).ToString());

        // An entry counts as sponsored when its web URL equals the native ad link. An impression
        // is recorded each time such a row is filled.
        bool isSponsored = string.Compare(content.webUrl, FBAudienceNetwork.instance.linkNativeIndication) == 0;
        theItem.textSponsored.gameObject.SetActive(isSponsored);
        if (isSponsored)
        {
            FBAudienceNetwork.instance.nativeAd.ProcessImpressionExternal();
        }

        // A recycled row's earlier logo load is stopped, so it cannot finish over this entry.
        if (theItem.logoCoroutine != null)
        {
            StopCoroutine(theItem.logoCoroutine);
            theItem.logoCoroutine = null;
        }
        if (!string.IsNullOrEmpty(content.logoImageUrl))
        {
            theItem.logoCoroutine = StartCoroutine(ImageManager.instance.LoadAndCacheImage(content.logoImageUrl,
                theItem.textureLogo));
        }
        else
        {
            // With no logo URL the texture is cleared, so a recycled row does not keep an earlier
            // logo.
            theItem.textureLogo.mainTexture = null;
        }

    }
}
