/*
 * A list row with a logo, labels and an avatar URL. UpdateTexture loads the image at avatarUrl
 * into the logo texture and keeps the coroutine handle in logoCoroutine, the field
 * ScoreManager.UpdateItem checks when it fills the row.
 */
using UnityEngine;

public class ScoreItem : MonoBehaviour
{
    public UISprite frameLogo;
    public UITexture textureLogo;
    public UILabel textTitle;
    public UILabel textBody;
    public UILabel textNumber;
    public UILabel textSponsored;
    public UILabel textAction;

    public string avatarUrl;

    public HeaderBannerContent headerBannerContent;
    public string urlLogo;

    public Coroutine logoCoroutine;

    void Start()
    {
    }

    void Update()
    {
    }

    public void UpdateTexture()
    {
        logoCoroutine = StartCoroutine(ImageManager.instance.LoadCachedImage(avatarUrl,
            textureLogo, string.Empty, 0, true));
    }

    public void ClickMe()
    {
    }
}
