using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Singleton that creates and removes the screens laid over the home menu: login, account,
/// profile and question details. Account and profile go into listExtraObject, which the back
/// button empties.
/// </summary>
public class MenuManager : MonoBehaviour {
    public static MenuManager instance;

    public MENU_LIST currentMenu;
    public SUB_MENU_LIST currentSubMenu;

    public GameObject goLoadingScreen;
    public UIPanel rootUiPanel;

    public GameObject prefabLogin;
    public GameObject prefabAccountMenu;
    public GameObject prefabProfileMenu;
    public GameObject prefabQuestionDetails;

    public List<GameObject> listExtraObject;

    public int isRedeemingFreebies;
    public int isSharingQuestion;

    GameObject activeLoginObject;
    GameObject activeDetailsObject;

    void Awake() {
        if(instance != null && instance != this) {
            Destroy(gameObject);
            return;
        }
        instance = this;

        listExtraObject = new List<GameObject>();
    }

    /// <summary>
    /// Back from the page a freebie or a shared question opened: its reward is asked for once.
    /// </summary>
    void OnApplicationFocus(bool theHasFocus) {
        if(!theHasFocus) {
            return;
        }
        if(isRedeemingFreebies != 0) {
            ServerManager.instance.DBRedeemFreebies(UserManager.instance.userId, isRedeemingFreebies.ToString());
            isRedeemingFreebies = 0;
        }
        if(isSharingQuestion != 0) {
            ServerManager.instance.DBShareQuestion(UserManager.instance.userId, isSharingQuestion.ToString());
            isSharingQuestion = 0;
        }
    }

    public GameObject CreateNewObject(GameObject thePrefab, Transform theParent) {
        return Instantiate(thePrefab, theParent);
    }

    /// <summary>
    /// The login screen hides the home menu in its Awake; only one is shown at a time.
    /// </summary>
    public void CreateLoginObject() {
        if(LoginManager.instance != null) {
            return;
        }
        activeLoginObject = CreateNewObject(prefabLogin, rootUiPanel.transform);
    }

    public void DestroyLoginObject() {
        if(activeLoginObject != null) {
            Destroy(activeLoginObject);
        }
        activeLoginObject = null;
    }

    public void CreateNewDetailsObject(string theType) {
        if(theType == "login") {
            CreateLoginObject();
        }
    }

    /// <summary>
    /// Its Awake runs at once and sets AccountMenuManager.instance, which ContentManager reads
    /// right after this call.
    /// </summary>
    public void CreateAccountMenu() {
        if(AccountMenuManager.instance != null) {
            return;
        }
        listExtraObject.Add(CreateNewObject(prefabAccountMenu, rootUiPanel.transform));
    }

    public void CreateProfileMenu() {
        if(ProfileMenuManager.instance != null) {
            return;
        }
        listExtraObject.Add(CreateNewObject(prefabProfileMenu, rootUiPanel.transform));
    }

    /// <summary>
    /// Destroys the account and profile screens and leaves no sub-menu open.
    /// </summary>
    public void RemoveExtraObjects() {
        for(int i = 0; i < listExtraObject.Count; i++) {
            if(listExtraObject[i] != null) {
                Destroy(listExtraObject[i]);
            }
        }
        listExtraObject.Clear();
        currentSubMenu = SUB_MENU_LIST.SML_NONE;
    }

    /// <summary>
    /// The question details screen replaces the home menu, which is hidden meanwhile.
    /// </summary>
    public void SwitchMenu(MENU_LIST theMenu) {
        if(theMenu == MENU_LIST.ML_QUESTION_DETAILS) {
            if(activeDetailsObject == null) {
                activeDetailsObject = CreateNewObject(prefabQuestionDetails, rootUiPanel.transform);
            }
            HomeManager.instance.gameObject.SetActive(false);
        }
        else {
            if(activeDetailsObject != null) {
                Destroy(activeDetailsObject);
            }
            activeDetailsObject = null;
            HomeManager.instance.gameObject.SetActive(true);
        }
        currentMenu = theMenu;
    }

    /// <summary>
    /// Only records the sub-menu; its screen is created when the server's answer arrives.
    /// theRefresh is unused (every caller passes false).
    /// </summary>
    public void SwitchSubMenu(SUB_MENU_LIST theSubMenu, bool theRefresh) {
        currentSubMenu = theSubMenu;
    }
}
