/*
 * Profile screen with four tabs: coins, score history, exchange and redeem. Each tab switch shows
 * one panel and its toggle sprite and hides the other three. Awake does the whole setup: it
 * anchors the panel between the root panel and the top bar, picks the coin tab, fills the avatar,
 * freebies rows and score rows from UserManager and ContentManager, and hides the home screen.
 * Freebies rows are built from a prefab, tracked in listActiveFreebiesObject and destroyed before
 * each rebuild. Tab switches are refused while the spin wheel turns, and the exchange and redeem
 * tabs refresh the wheel when one exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ProfileMenuManager : MonoBehaviour
{
    public static ProfileMenuManager instance;

    public UIPanel uiPanel;

    public UITexture textureProfilePic;
    public UILabel textProfileName;
    public UILabel textLogin;

    public UILabel textScore;
    public UILabel textCoin;
    public UILabel textReferral;
    public UILabel textMyCoin;
    public UILabel textReferralCode;
    public UILabel textLevel;

    public GameObject goProfileCoin;
    public GameObject goProfileScore;
    public GameObject goReferral;
    public GameObject goRedeem;

    public ScoreManager scoreManager;
    public ExtraCoinsManager extraCoinsManager;
    public ExchangePulsaManager exchangePulsaManager;
    public AccountManager redeemManager;

    public UIInput inputPhoneNumber;
    public UILabel textPhoneNumber;

    public UISprite spriteToggleCoin;
    public UISprite spriteToggleScore;
    public UISprite spriteToggleExchangePulsa;
    public UISprite spriteToggleRedeem;

    public GameObject prefabFreebiesItemSet;
    public UITable tableFreebiesMenu;

    public Coroutine profileCoroutine;

    /// <summary>
    /// Freebies rows currently in the table; each one is destroyed and dropped on the next rebuild.
    /// </summary>
    public List<FreebiesManager> listActiveFreebiesObject;

    /// <summary>
    /// Colour pairs are handed out cell by cell. colorFreebiesBottom is read with the same index,
    /// so it needs at least as many entries as colorFreebiesTop.
    /// </summary>
    public Color[] colorFreebiesTop;
    public Color[] colorFreebiesBottom;

    public UILabel textWatchAdName;
    public UILabel textWatchAdAmount;

    void Awake()
    {
        // A duplicate destroys itself and returns before any setup runs.
        if(instance != null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }

        instance = this;

        textReferral.gameObject.SetActive(false);

        listActiveFreebiesObject = new List<FreebiesManager>();

        // The left and right edges sit 3 units outside the root panel and the bottom sits 100
        // units above its bottom edge. The top sits 3 units above the top bar panel's bottom edge,
        // so MenuManager and TopBarManager must exist before this Awake.
        uiPanel.leftAnchor.Set(MenuManager.instance.rootUiPanel.transform, 0f, -3f);
        uiPanel.rightAnchor.Set(MenuManager.instance.rootUiPanel.transform, 1f, 3f);
        uiPanel.bottomAnchor.Set(MenuManager.instance.rootUiPanel.transform, 0f, 100f);
        uiPanel.topAnchor.Set(TopBarManager.instance.uiPanel.transform, 0f, 3f);

        // The coin tab is the starting tab; selecting it also starts a table reposition.
        SelectToggleCoin();
        TopBarManager.instance.spriteCoin.gameObject.SetActive(true);

        UpdateProfileTexture();
        UpdateFreebiesCoins();
        UpdateScore();
        
        UserManager.instance.UpdateAll();

        textProfileName.gameObject.SetActive(false);

        StartCoroutine(UpdateIdDisplay());

        HomeManager.instance.gameObject.SetActive(false);
    }

    void Start()
    {
    }
    
    /// <summary>
    /// The UpdateAll call runs at once when the coroutine starts, before its first yield; the
    /// coroutine then ends one frame later.
    /// </summary>
    IEnumerator UpdateIdDisplay()
    {
        UserManager.instance.UpdateAll();

        yield return 0;
    }
    
    void Update()
    {
    }

    public void UpdateProfileTexture()
    {
        // The avatar loads only when a URL is known and nothing is shown yet, so repeated calls do
        // not load it again. The coroutine handle is kept in profileCoroutine.
        if(!string.IsNullOrEmpty(UserManager.instance.avatarUrl) &&
            textureProfilePic.mainTexture == null)
        {
            profileCoroutine = StartCoroutine(ImageManager.instance.LoadAndCacheImage(UserManager.instance.avatarUrl,
                textureProfilePic));
        }
    }

    public void UpdateFreebiesCoins()
    {
        Debug.Log("UpdateFreebiesCoins");

        // Without ContentManager nothing is rebuilt, and rows from an earlier build stay in place.
        if (ContentManager.instance == null)
        {
            return;
        }

        RemoveActiveFreebiesGameObject();

        // Counts offers for the grid. The first watch-ad offer goes to its own labels instead and
        // is taken off the count.
        int offerCount = ContentManager.instance.freebiesList.Count;

        FreebiesContent content = ContentManager.instance.freebiesList.Find(x => x.type == FREEBIES_TYPE.FT_WATCH_AD);
        if (content != null)
        {
            MiscHelper.instance.ChangeText(textWatchAdName, content.contentName);
            MiscHelper.instance.ChangeText(textWatchAdAmount, "+ " + MiscHelper.instance.FormatDisplayValue(content.amount));
            offerCount -= 1;
        }
        
        // Rounds up to whole rows of two, e.g. 5 offers give 3 rows. With an odd count the last
        // row has no right-hand offer, and its right cell is hidden.
        int rowCount = (offerCount + 1) / 2;

        if (rowCount > 0)
        {
            int indexColor = 0;
            int contentIndex = 0;

            for (int count = 0; count < rowCount; count++)
            {
                // If the prefab cannot be created, no offers are used for this row, so the next
                // row starts with them.
                GameObject newObject = MenuManager.instance.CreateNewObject(prefabFreebiesItemSet, tableFreebiesMenu.transform);
                if (newObject != null)
                {
                    // The left cell takes the next offer, skipping watch-ad entries, and the right
                    // cell takes the following non-watch-ad offer, or null once the list runs out.
                    // For example, with [A, W, B, C] where W is the watch ad, three offers make
                    // two rows: A and B in the first, C alone in the second.
                    FreebiesContent contentLeft = ContentManager.instance.freebiesList[contentIndex++];
                    while (contentLeft.type == FREEBIES_TYPE.FT_WATCH_AD)
                    {
                        contentLeft = ContentManager.instance.freebiesList[contentIndex++];
                    }
                    FreebiesContent contentRight = contentIndex < ContentManager.instance.freebiesList.Count ? ContentManager.instance.freebiesList[contentIndex++] : null;
                    while (contentRight != null && contentRight.type == FREEBIES_TYPE.FT_WATCH_AD)
                    {
                        contentRight = contentIndex < ContentManager.instance.freebiesList.Count ? ContentManager.instance.freebiesList[contentIndex++] : null;
                    }

                    FreebiesManager theFreebies = newObject.GetComponent<FreebiesManager>();
                    if (theFreebies != null)
                    {
                        theFreebies.accountNameLeft = contentLeft.accountName;
                        theFreebies.typeLeft = contentLeft.type;
                        theFreebies.idLeft = contentLeft.id;

                        theFreebies.spriteRightTop.gameObject.SetActive(contentRight != null);
                        theFreebies.spriteRightBottom.gameObject.SetActive(contentRight != null);
                        theFreebies.textRightTop.gameObject.SetActive(contentRight != null);
                        theFreebies.textRightAmount.gameObject.SetActive(contentRight != null);
                        // With no right offer, the right cell's account name, type and id keep
                        // whatever the prefab gave them.
                        if (contentRight != null)
                        {
                            theFreebies.accountNameRight = contentRight.accountName;
                            theFreebies.typeRight = contentRight.type;
                            theFreebies.idRight = contentRight.id;
                        }

                        MiscHelper.instance.ChangeText(theFreebies.textLeftTop, contentLeft.contentName);
                        MiscHelper.instance.ChangeText(theFreebies.textLeftAmount, "+ " + MiscHelper.instance.FormatDisplayValue(contentLeft.amount));

                        if (contentRight != null)
                        {
                            MiscHelper.instance.ChangeText(theFreebies.textRightTop, contentRight.contentName);
                            MiscHelper.instance.ChangeText(theFreebies.textRightAmount, "+ " + MiscHelper.instance.FormatDisplayValue(contentRight.amount));
                        }

                        // Each cell takes the next colour pair, and the index wraps to 0 at the
                        // end of colorFreebiesTop. The right cell takes a pair even when hidden,
                        // so with 3 pairs row one uses pairs 0 and 1 and row two uses pairs 2 and
                        // 0.
                        MiscHelper.instance.ChangeColor(theFreebies.spriteLeftTop, colorFreebiesTop[indexColor]);
                        MiscHelper.instance.ChangeColor(theFreebies.spriteLeftBottom, colorFreebiesBottom[indexColor++]);
                        if (indexColor >= colorFreebiesTop.Length)
                        {
                            indexColor = 0;
                        }
                        MiscHelper.instance.ChangeColor(theFreebies.spriteRightTop, colorFreebiesTop[indexColor]);
                        MiscHelper.instance.ChangeColor(theFreebies.spriteRightBottom, colorFreebiesBottom[indexColor++]);
                        if (indexColor >= colorFreebiesTop.Length)
                        {
                            indexColor = 0;
                        }

                        // Tracking the row lets the next rebuild destroy it.
                        listActiveFreebiesObject.Add(theFreebies);
                    }
                }
            }
        }

        // Re-lays out the table over this frame and the next four so the new rows are placed.
        StartCoroutine(RepositionFreebiesMenu());
    }

    public void UpdateScore()
    {
        Debug.Log("UpdateScore");

        if (ContentManager.instance == null)
        {
            return;
        }

        if(scoreManager == null)
        {
            return;
        }
        
        // Row i shows history entry i, so itemHelper must hold at least as many rows as
        // historyList has entries.
        for (int count = 0; count < ContentManager.instance.historyList.Count; count++)
        {
            {
                ScoreItem theItem = scoreManager.itemHelper[count];

                HistoryContent content = ContentManager.instance.historyList[count];

                theItem.gameObject.SetActive(true);

                // All but the last four characters are kept and those four become asterisks, so
                // "0812345678" becomes "081234****". Numbers of four characters or fewer are shown
                // unmasked.
                string thePhone = content.phone;
                if (thePhone.Length > 4)
                {
                    thePhone = thePhone.Substring(0, thePhone.Length - 4) + "****";
                }

                // These labels carry different fields than in ScoreManager.UpdateItem: phone in
                // textAction, date in textSponsored, amount in textTitle and name in textBody.
                MiscHelper.instance.ChangeText(theItem.textAction, thePhone);
                MiscHelper.instance.ChangeText(theItem.textSponsored, content.date);

                MiscHelper.instance.ChangeText(theItem.textTitle, content.amount);

                MiscHelper.instance.ChangeText(theItem.textBody, content.name);
                // Only the URL is stored here; ScoreItem.UpdateTexture loads the picture from it.
                theItem.avatarUrl = content.avatarUrl;
            }
        }

        // Rows past the history count are hidden, so a shorter history leaves no stale rows
        // showing.
        for(int count = ContentManager.instance.historyList.Count; count < scoreManager.itemHelper.Length; count++)
        {
            scoreManager.itemHelper[count].gameObject.SetActive(false);
        }
    }

    public void RemoveActiveFreebiesGameObject()
    {
        // Walks backwards so RemoveAt never shifts an entry still to be visited. Destroy itself
        // takes effect at the end of the frame.
        for (int count = listActiveFreebiesObject.Count - 1; count >= 0; count--)
        {
            Destroy(listActiveFreebiesObject[count].gameObject);
            listActiveFreebiesObject.RemoveAt(count);
        }
    }

    IEnumerator RepositionFreebiesMenu()
    {
        // Calls Reposition once a frame for five frames, with the first call in the frame the
        // coroutine starts.
        for (int count = 0; count < 5; count++)
        {
            tableFreebiesMenu.Reposition();
            yield return 0;
        }
    }

    /// <summary>
    /// The picker methods only forward to the matching toggle.
    /// </summary>
    public void SelectPickerCoin()
    {
        SelectToggleCoin();
    }

    public void SelectPickerOverall()
    {
        SelectToggleScore();
    }

    public void SelectPickerExchangePulsa()
    {
        SelectToggleExchangePulsa();
    }

    public void SelectToggleCoin()
    {
        // Switching is refused while the wheel spins. Otherwise the coin panel and its sprite are
        // shown and the other three are hidden.
        if (SpinWheel.instance != null && SpinWheel.instance.wheelIsSpinning)
        {
            return;
        }

        StartCoroutine(RepositionFreebiesMenu());

        scoreManager.gameObject.SetActive(false);
        extraCoinsManager.gameObject.SetActive(true);
        exchangePulsaManager.gameObject.SetActive(false);
        redeemManager.gameObject.SetActive(false);

        spriteToggleCoin.gameObject.SetActive(true);
        spriteToggleScore.gameObject.SetActive(false);
        spriteToggleExchangePulsa.gameObject.SetActive(false);
        spriteToggleRedeem.gameObject.SetActive(false);

        // goProfileCoin and goProfileScore are hidden by every tab.
        goProfileCoin.SetActive(false);
        goProfileScore.SetActive(false);
    }

    public void SelectToggleScore()
    {
        if (SpinWheel.instance != null && SpinWheel.instance.wheelIsSpinning)
        {
            return;
        }

        StartCoroutine(RepositionFreebiesMenu());

        scoreManager.gameObject.SetActive(true);
        extraCoinsManager.gameObject.SetActive(false);
        exchangePulsaManager.gameObject.SetActive(false);
        redeemManager.gameObject.SetActive(false);

        spriteToggleCoin.gameObject.SetActive(false);
        spriteToggleScore.gameObject.SetActive(true);
        spriteToggleExchangePulsa.gameObject.SetActive(false);
        spriteToggleRedeem.gameObject.SetActive(false);

        goProfileCoin.SetActive(false);
        goProfileScore.SetActive(false);
    }

    public void SelectToggleExchangePulsa()
    {
        if (SpinWheel.instance != null && SpinWheel.instance.wheelIsSpinning)
        {
            return;
        }

        StartCoroutine(RepositionFreebiesMenu());

        scoreManager.gameObject.SetActive(false);
        extraCoinsManager.gameObject.SetActive(false);
        exchangePulsaManager.gameObject.SetActive(true);
        redeemManager.gameObject.SetActive(false);

        spriteToggleCoin.gameObject.SetActive(false);
        spriteToggleScore.gameObject.SetActive(false);
        spriteToggleExchangePulsa.gameObject.SetActive(true);
        spriteToggleRedeem.gameObject.SetActive(false);

        goProfileCoin.SetActive(false);
        goProfileScore.SetActive(false);

        // The exchange tab refreshes the wheel's display and initialises it whenever a wheel
        // exists.
        if (SpinWheel.instance != null)
        {
            SpinWheel.instance.UpdateDisplay();
            SpinWheel.instance.InitWheel();
        }
    }

    public void SelectToggleRedeem()
    {
        if (SpinWheel.instance != null && SpinWheel.instance.wheelIsSpinning)
        {
            return;
        }

        StartCoroutine(RepositionFreebiesMenu());

        scoreManager.gameObject.SetActive(false);
        extraCoinsManager.gameObject.SetActive(false);
        exchangePulsaManager.gameObject.SetActive(false);
        redeemManager.gameObject.SetActive(true);

        spriteToggleCoin.gameObject.SetActive(false);
        spriteToggleScore.gameObject.SetActive(false);
        spriteToggleExchangePulsa.gameObject.SetActive(false);
        spriteToggleRedeem.gameObject.SetActive(true);

        // The redeem tab shows the user's formatted points and refreshes the exchange box before
        // the wheel.
        MiscHelper.instance.ChangeText(redeemManager.textPulsaAmount, MiscHelper.instance.FormatDisplayValue(UserManager.instance.points));

        redeemManager.UpdateExchangeTextBox();

        goProfileCoin.SetActive(false);
        goProfileScore.SetActive(false);

        if (SpinWheel.instance != null)
        {
            SpinWheel.instance.UpdateDisplay();
            SpinWheel.instance.InitWheel();
        }
    }

    public void SelectFacebook()
    {
        // Login is offered only when Facebook reports no login.
        if (FacebookManager.instance.IsLoggedIn())
        {
            return;
        }

        MenuManager.instance.CreateLoginObject();
    }

    public void ClickOnSubmitPhoneNumber()
    {
        // Nothing is sent while an update is needed. Without a user id the login screen opens
        // instead; otherwise the raw input value is sent.
        if (GlobalManager.instance.IsUpdateNeeded())
        {
            return;
        }

        if (string.IsNullOrEmpty(UserManager.instance.userId))
        {
            MenuManager.instance.CreateLoginObject();
            return;
        }

        ServerManager.instance.DBUpdatePhoneNumber(UserManager.instance.userId,
            inputPhoneNumber.value);
    }

    public void ClickOnChangePhoneNumber()
    {
        // A number is accepted when it is longer than six characters and starts with "08". For
        // example, "0812345" passes, while "081234" and "6281234567" are refused. Accepted input
        // is copied into textPhoneNumber.
        if(inputPhoneNumber.value.Length > 6 &&
            inputPhoneNumber.value.Substring(0, 2) == "08")
        {
            MiscHelper.instance.ChangeText(textPhoneNumber, inputPhoneNumber.value);
        }
        else
        {
            PopUpManager.instance.UpdatePopUpMessage("NOMOR SALAH", "Pastikan nomor ponsel anda menggunakan nomor ponsel yang berlaku di Indonesia. Pulsa yang dimasukkan ke nomor ponsel yang salah bukan tanggung jawab kami.",
            string.Empty);
        }
    }
}
