/*
 * Singleton for the top bar, whose buttons open the sidebar, open the account and profile
 * sub-menus, and go back. The back handler walks from the most specific open layer to the least
 * specific and handles only the first one that applies. The order is: login overlay, new-answer or
 * new-question screen, extra objects held by MenuManager, home menu states, then the question
 * details menu. The account, back and more-coins actions are ignored while SpinWheel reports a
 * spin in progress.
 */
using UnityEngine;

public class TopBarManager : MonoBehaviour {
    public static TopBarManager instance;

    public UISprite spriteBackground;

    public UIRoot uiRoot;
    public UIPanel uiPanel;

    public UISprite spriteBackButton;

    public UISprite spriteCoin;
    public UILabel textCoin;

    public UISprite spriteAccount;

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

    public void DisplaySideBar() {
        SideBarManager.instance.ToggleSideBar(true);
    }

    public void SelectAccount() {
        if(SpinWheel.instance != null &&
           SpinWheel.instance.wheelIsSpinning) {
            return;
        }
        // Requests the account data first, then switches to the account sub-menu.
        ServerManager.instance.DBGetAccountData(UserManager.instance.userId);
        MenuManager.instance.SwitchSubMenu(SUB_MENU_LIST.SML_ACCOUNT, false);
    }
    
    public void SelectBackButton() {
        if(SpinWheel.instance != null &&
           SpinWheel.instance.wheelIsSpinning) {
            return;
        }

        // Back is also ignored while the loading screen is shown.
        if(GlobalManager.instance.LoadingScreenIsDisplayed()) {
            return;
        }

        // The home object is re-enabled before any branch runs, so it is active whichever layer
        // gets closed.
        HomeManager.instance.gameObject.SetActive(true);

        if(LoginManager.instance != null) {
            MenuManager.instance.DestroyLoginObject();
        }
        else if(NewAnswerManager.instance != null) {
            NewAnswerManager.instance.ClickCancel();
        }
        else if(NewQuestionManager.instance != null) {
            NewQuestionManager.instance.ClickCancel();
        }
        else if(MenuManager.instance.listExtraObject.Count > 0) {
            // Closing extra objects also clears the selected friend and shows the coin sprite
            // again on the home and question details menus.
            ContentManager.instance.activeFriend = null;
            MenuManager.instance.RemoveExtraObjects();

            if(MenuManager.instance.currentMenu == MENU_LIST.ML_HOME_MENU) {
                switch(HomeManager.instance.currentMenu) {
                    case HOME_MENU.HM_MAIN :
                    instance.spriteCoin.gameObject.SetActive(true);
                        break;
                    case HOME_MENU.HM_SUB :
                    instance.spriteCoin.gameObject.SetActive(true);
                        break;

                    case HOME_MENU.HM_QUESTION :
                    instance.spriteCoin.gameObject.SetActive(true);
                        // Backing out of extra objects shown over a question also removes the
                        // question and returns to the main home menu.
                        HomeManager.instance.RemoveActiveQuestionGameObject();
                        HomeManager.instance.SwitchHomeMenu(HOME_MENU.HM_MAIN);
                        break;
                }
            }
            else if(MenuManager.instance.currentMenu == MENU_LIST.ML_QUESTION_DETAILS) {
                instance.spriteCoin.gameObject.SetActive(true);
            }

            if(MenuManager.instance.currentSubMenu == SUB_MENU_LIST.SML_ACCOUNT) {
            }
            else if(MenuManager.instance.currentSubMenu == SUB_MENU_LIST.SML_PROFILE) {
            }

            // The back sound plays in this branch and the two below, but not when a login,
            // new-answer or new-question screen is closed.
            GlobalManager.instance.PlayBackSfx();
        }
        else if(MenuManager.instance.currentMenu == MENU_LIST.ML_HOME_MENU) {
            switch(HomeManager.instance.currentMenu) {
                case HOME_MENU.HM_MAIN :
                if(UserManager.instance.IsEnglishVersion()) {
                    // On the main home menu, back asks whether to quit, in English or Indonesian
                    // depending on IsEnglishVersion, with "exit" passed as the popup's third
                    // argument.
                    PopUpManager.instance.SetUpTwoButtonsPopup("EXIT?", "Do you want to quit this application?", "exit");
                }
                else {
                    PopUpManager.instance.SetUpTwoButtonsPopup("KELUAR", "Apakah anda ingin meninggalkan aplikasi ini?", "exit");
                }
                break;
            case HOME_MENU.HM_SUB :
                HomeManager.instance.SwitchHomeMenu(HOME_MENU.HM_MAIN);
                // The main menu is rebuilt when its table holds exactly one child.
                if(HomeManager.instance.tableMainMenu.transform.childCount == 1) {
                    HomeManager.instance.InitializeMainMenu();
                }

                // The scroll view is reset after returning from the sub view, and likewise from
                // the question view below.
                HomeManager.instance.mainScrollView.ResetPosition();
                break;
            case HOME_MENU.HM_QUESTION :
                if(HomeManager.instance != null) {
                    HomeManager.instance.RemoveActiveQuestionGameObject();
                    HomeManager.instance.SwitchHomeMenu(HOME_MENU.HM_MAIN);
                }
                HomeManager.instance.mainScrollView.ResetPosition();
                break;
            }

            GlobalManager.instance.PlayBackSfx();
        }
        else if(MenuManager.instance.currentMenu == MENU_LIST.ML_QUESTION_DETAILS) {
            // From question details, back returns to the question view of the home menu.
            MenuManager.instance.SwitchMenu(MENU_LIST.ML_HOME_MENU);
            HomeManager.instance.SwitchHomeMenu(HOME_MENU.HM_QUESTION);
            GlobalManager.instance.PlayBackSfx();
        }
    }
    
    public void SelectMoreCoins() {
        if(SpinWheel.instance != null &&
            SpinWheel.instance.wheelIsSpinning) {
            return;
        }

        // Does nothing while a ProfileMenuManager instance exists.
        if(ProfileMenuManager.instance != null) {
            return;
        }

        ServerManager.instance.DBGetProfileData(UserManager.instance.userId);
        // Requests the profile data first, then switches to the profile sub-menu.
        MenuManager.instance.SwitchSubMenu(SUB_MENU_LIST.SML_PROFILE, false);
    }
}
