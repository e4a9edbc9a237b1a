/*
 * Runs the profile screen as a single instance: on wake it decides whose profile is viewed,
 * anchors its panel between the root panel and the top bar, switches to the account tab and builds
 * the question list. Three toggle methods show one of the account, question and achievement
 * sub-managers at a time. The achievement and question lists are rebuilt from ContentManager data
 * by destroying the previously spawned objects, which are tracked in two lists, then creating
 * fresh ones and relaying the table over several frames. Profile refresh and avatar loading only
 * happen when the viewed user is the logged-in user.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Facebook.MiniJSON;

public class AccountMenuManager : MonoBehaviour {

    /// <summary>
    /// Set in Awake; a second copy destroys its own GameObject so only the first one stays
    /// registered.
    /// </summary>
    public static AccountMenuManager instance;

    public UIPanel uiPanel;
    public UIPanel questionPanel;

    public UITexture textureProfilePic;
    public UILabel textProfileName;
    public UILabel textLogin;
    public UILabel textScore;
    public UILabel textCoin;
    public UILabel textReferral;
    public UILabel textReferralCode;
    public UILabel textLevel;

    public GameObject goProfileAccount;
    public GameObject goProfileQuestions;
    public GameObject goProfileAchievements;
    public GameObject goReferral;

    /// <summary>
    /// The three sub-managers are switched on and off as a group by the SelectToggle methods.
    /// </summary>
    public AccountManager accountManager;
    public AccountQuestionManager accountQuestionManager;
    public AccountAchievementManager accountAchievementManager;

    public UISprite spriteToggleAccount;
    public UISprite spriteToggleQuestions;
    public UISprite spriteToggleAchievements;

    /// <summary>
    /// Handle of the avatar download started by UpdateProfileTexture.
    /// </summary>
    public Coroutine profileCoroutine;

    #region Achievement
    public GameObject prefabAchievementItemSet;
    public UITable tableAchievementMenu;
    #endregion

    #region Questions
    public GameObject prefabQuestionItemSet;
    public UITable tableQuestionMenu;
    public GameObject prefabQuestionPage;
    #endregion

    #region List
    /// <summary>
    /// Every object spawned for the two tables is recorded here so the next rebuild can destroy it.
    /// </summary>
    public List<AchievementItem> listActiveAchievementObject;
    public List<GameObject> listActiveQuestionObject;
    #endregion

    /// <summary>
    /// Achievement rows cycle through these colours; colorAchievementBottom needs at least as many
    /// entries as colorAchievementTop, since both are read with the same index.
    /// </summary>
    public Color[] colorAchievementTop;
    public Color[] colorAchievementBottom;

    public string viewedUserId;
    public bool isViewingPersonalId;
    
    // Use this for initialization
    void Awake () {
        if (instance != null && instance != this) {
            Destroy(this.gameObject);
            return;
        }
        instance = this;

        textReferral.gameObject.SetActive (false);

        if (ContentManager.instance != null && ContentManager.instance.activeFriend != null) {
            viewedUserId = ContentManager.instance.activeFriend.userId;
        } else {
            viewedUserId = UserManager.instance.userId;
        }

        // Two users match when string.Compare returns 0; with no active friend the viewed id is
        // the user's own, so this is true.
        isViewingPersonalId = string.Compare(UserManager.instance.userId, viewedUserId) == 0;

        listActiveAchievementObject = new List<AchievementItem>();
        listActiveQuestionObject = new List<GameObject>();

        // Left and right edges reach 3 units past the root panel, the bottom sits 100 above the
        // root panel's bottom, and the top is tied to the top bar's panel with an offset of 3.
        uiPanel.leftAnchor.Set(MenuManager.instance.rootUiPanel.transform, 0f, -3f);
        uiPanel.rightAnchor.Set(MenuManager.instance.rootUiPanel.transform, 1f, 3f);

        uiPanel.bottomAnchor.Set(MenuManager.instance.rootUiPanel.transform, 0f, 100);
        uiPanel.topAnchor.Set(TopBarManager.instance.uiPanel.transform, 0f, 3);

        // Activating the account sub-manager here makes its Start run, which fills the phone and
        // point labels.
        SelectToggleAccount();

        // In the top bar, the coin sprite is shown while the back-button and account sprites are
        // hidden on this screen.
        TopBarManager.instance.spriteBackButton.gameObject.SetActive (false);
        TopBarManager.instance.spriteCoin.gameObject.SetActive (true);
        TopBarManager.instance.spriteAccount.gameObject.SetActive (false);

        UpdateQuestions();

        // Profile data, login widgets and avatar are refreshed only for the user's own profile.
        if (isViewingPersonalId) {
            UserManager.instance.UpdateAll();
            GlobalManager.instance.CheckAndUpdateFacebookLoggedIn(textLogin.gameObject, textProfileName, goReferral, textReferralCode, textLevel);

            UpdateProfileTexture();
        }
    }

    void Start () {

    }
    
    // Update is called once per frame
    void Update () {
	    
	}

    /// <summary>
    /// Repeats the own-profile refresh every frame for as long as this object stays active.
    /// </summary>
    IEnumerator UpdateIdDisplay () {
        while (this.gameObject.activeSelf) {
            UserManager.instance.UpdateAll();
            GlobalManager.instance.CheckAndUpdateFacebookLoggedIn(textLogin.gameObject, textProfileName, goReferral, textReferralCode, textLevel);

            yield return 0;
        }
    }

    public void UpdateProfileTexture () {
        // The download starts only when an avatar URL exists and the texture is still empty, so
        // repeat calls after a load do nothing.
        if (!string.IsNullOrEmpty(UserManager.instance.avatarUrl) && textureProfilePic.mainTexture == null) {
            profileCoroutine = StartCoroutine(ImageManager.instance.LoadAndCacheImage(UserManager.instance.avatarUrl, textureProfilePic));
        }
    }

    public void UpdateAchievementsCoins () {
        if (ContentManager.instance == null) {
            return;
        }

        // Old rows are destroyed before new ones are built, so repeated calls never stack
        // duplicates.
        RemoveActiveAchievementGameObject();

        int achievementCount = ContentManager.instance.achievementList.Count;
        if (achievementCount > 0) {
            // colorIndex only advances when a row gets its AchievementItem, and wraps to 0 at the
            // end of colorAchievementTop; with three colours, rows 0, 1, 2 and 3 use colours 0, 1,
            // 2 and 0.
            int colorIndex = 0;
            for (int i = 0; i < achievementCount; i++) {
                GameObject go = MenuManager.instance.CreateNewObject(prefabAchievementItemSet, tableAchievementMenu.transform);
                if (go != null) {
                    AchievementItem ai = go.GetComponent<AchievementItem>();
                    AchievementContent aic = ContentManager.instance.achievementList[i];
                    if (ai != null) {
                        MiscHelper.instance.ChangeColor (ai.spriteTop, colorAchievementTop[colorIndex]);
                        MiscHelper.instance.ChangeColor (ai.spriteBottom, colorAchievementBottom[colorIndex++]);
                        
                        MiscHelper.instance.ChangeText (ai.textTop, aic.title);
                        MiscHelper.instance.ChangeText (ai.textDesc, aic.desc);
                        // Zero or positive point values get a "+ " prefix; negative values are
                        // shown as FormatDisplayValue returns them.
                        MiscHelper.instance.ChangeText (ai.textAmount, (aic.point >= 0 ? "+ " : string.Empty) + MiscHelper.instance.FormatDisplayValue(aic.point));
                        MiscHelper.instance.ChangeText (ai.textProgress, MiscHelper.instance.FormatDisplayValue(aic.progress) + " / " + MiscHelper.instance.FormatDisplayValue(aic.amountNeeded));
                        // Progress is a fraction clamped to 0..1, so 30 of 20 shows a full bar and
                        // 5 of 20 shows a quarter.
                        ai.uiProgressBar.value = Mathf.Clamp ((float) aic.progress / (float) aic.amountNeeded, 0f, 1f);
                        
                        ai.achievementContent = aic;

                        // A row counts as achieved only when it is redeemed and progress equals
                        // the amount needed exactly; any other case shows the progress widgets
                        // instead.
                        bool achieved = aic.hasBeenRedeemed && aic.progress == aic.amountNeeded;

                        ai.goAchieved.SetActive (achieved);
                        ai.goProgress.SetActive (!achieved);

                        if (colorIndex >= colorAchievementTop.Length) {
                            colorIndex = 0;
                        }

                        // Rows whose prefab lacks an AchievementItem are not tracked and so are
                        // not destroyed by RemoveActiveAchievementGameObject.
                        listActiveAchievementObject.Add (ai);
                    }
                }
            }
        }

        // Relaying the table is spread over frames because Destroy only removes the old rows at
        // the end of the current frame.
        StartCoroutine(RepositionAchievementMenu());
    }

    public void RemoveActiveAchievementGameObject () {
        // Walking backwards lets RemoveAt shrink the list without skipping entries.
        for (int i = listActiveAchievementObject.Count - 1; i >= 0; i--) {
            Destroy(listActiveAchievementObject[i].gameObject);
            listActiveAchievementObject.RemoveAt(i);
        }
    }

    /// <summary>
    /// Repositions the table once per frame for five frames.
    /// </summary>
    IEnumerator RepositionAchievementMenu () {
        for (int i = 0; i < 5; i++) {
            tableAchievementMenu.Reposition();
            yield return 0;
        }
    }

    public void UpdateQuestions () {
        if (ContentManager.instance == null) {
            return;
        }

        RemoveActiveQuestionGameObject();

        // The page shows the smaller of the per-page limit and the number of personal questions; a
        // limit of 10 with 4 questions gives 4 rows.
        int lim = UserManager.instance.entryLimitPerPage;
        if (ContentManager.instance.personalQuestionList.Count < lim) {
            lim = ContentManager.instance.personalQuestionList.Count;
        }
        for (int i = 0; i < lim; i++) {
            GameObject go = MenuManager.instance.CreateNewObject(prefabQuestionItemSet, tableQuestionMenu.transform);
            // Each row is tracked before its component is checked, so every created row is cleared
            // on the next rebuild.
            listActiveQuestionObject.Add(go);

            MenuQuestionItem mqi = go.GetComponent<MenuQuestionItem>();
            if (mqi != null) {
                MiscHelper.instance.ChangeText (mqi.textTitle, ContentManager.instance.personalQuestionList[i].title);
                MiscHelper.instance.ChangeText (mqi.textName, ContentManager.instance.personalQuestionList[i].datePosted);
                
                string replyText = ContentManager.instance.personalQuestionList[i].numReplies + " Jawaban";
                
                MiscHelper.instance.ChangeText (mqi.textReply, replyText);
                
                mqi.questionContentLite = ContentManager.instance.personalQuestionList[i];
            }
        }

        // A page-control item is always added after the question rows, even when the list is
        // empty.
        GameObject goLoadMore = MenuManager.instance.CreateNewObject(prefabQuestionPage, tableQuestionMenu.transform);
        listActiveQuestionObject.Add(goLoadMore);

        StartCoroutine(RepositionQuestionMenu());

        // Setting the panel to y 228 and the clip offset to -228 together scrolls the list back to
        // a fixed start position without moving the visible window.
        questionPanel.transform.localPosition = new Vector3(questionPanel.transform.localPosition.x, 228f, questionPanel.transform.localPosition.z);
        questionPanel.clipOffset = new Vector2(questionPanel.clipOffset.x, -228f);
    }

    public void RemoveActiveQuestionGameObject () {
        for (int i = listActiveQuestionObject.Count - 1; i >= 0; i--) {
            Destroy(listActiveQuestionObject[i].gameObject);
            listActiveQuestionObject.RemoveAt(i);
        }
    }

    IEnumerator RepositionQuestionMenu () {
        for (int i = 0; i < 5; i++) {
            tableQuestionMenu.Reposition();
            yield return 0;
        }
    }

    public void SelectPickerAccount () {
        SelectToggleAccount();
    }

    public void SelectPickerQuestions () {
        SelectToggleQuestions();
    }

    public void SelectPickerAchievements () {
        SelectToggleAchievements();
    }

    /// <summary>
    /// Each SelectToggle method shows one sub-manager and its matching toggle sprite; all three
    /// leave goProfileAccount on and goProfileQuestions off.
    /// </summary>
    public void SelectToggleAccount () {
        accountManager.gameObject.SetActive(true);
        accountQuestionManager.gameObject.SetActive(false);
        accountAchievementManager.gameObject.SetActive(false);

        spriteToggleAccount.gameObject.SetActive(true);
        spriteToggleQuestions.gameObject.SetActive(false);
        spriteToggleAchievements.gameObject.SetActive(false);

        goProfileAccount.SetActive(true);
        goProfileQuestions.SetActive(false);
    }

    public void SelectToggleQuestions () {
        accountManager.gameObject.SetActive(false);
        accountQuestionManager.gameObject.SetActive(true);
        accountAchievementManager.gameObject.SetActive(false);

        spriteToggleAccount.gameObject.SetActive(false);
        spriteToggleQuestions.gameObject.SetActive(true);
        spriteToggleAchievements.gameObject.SetActive(false);

        goProfileAccount.SetActive(true);
        goProfileQuestions.SetActive(false);
    }

    public void SelectToggleAchievements () {
        accountManager.gameObject.SetActive(false);
        accountQuestionManager.gameObject.SetActive(false);
        accountAchievementManager.gameObject.SetActive(true);

        spriteToggleAccount.gameObject.SetActive(false);
        spriteToggleQuestions.gameObject.SetActive(false);
        spriteToggleAchievements.gameObject.SetActive(true);

        goProfileAccount.SetActive(true);
        goProfileQuestions.SetActive(false);
    }

    /// <summary>
    /// An already logged-in Facebook session makes this a no-op; otherwise the "login" details
    /// screen is opened.
    /// </summary>
    public void SelectFacebook () {
        if (FacebookManager.instance.IsLoggedIn()) {
            return;
        }

        MenuManager.instance.CreateNewDetailsObject("login");
    }

    /// <summary>
    /// Same gating as the account buttons: stop on a pending update, send a logged-out user to
    /// login, then open the new-question menu.
    /// </summary>
    public void ClickAddQuestion () {
        if (GlobalManager.instance.IsUpdateNeeded()) {
            return;
        }
        if (string.IsNullOrEmpty(UserManager.instance.userId)) {
            MenuManager.instance.CreateLoginObject();
            return;
        }

        HomeManager.instance.SwitchHomeMenu(HOME_MENU.HM_NEW_QUESTION);
    }
}
