/*
 * Singleton screen controller for one question's details, acting on the QuestionContent held in
 * questionContent. Its click handlers share the question, like it, start a new answer or view a
 * profile. Every handler except sharing first sends logged-out users (empty userId) to the login
 * screen. UpdateQuestionLiked switches between the liked and unliked sprites.
 */
using UnityEngine;

public class QuestionItemDetailsManager : MonoBehaviour {

    public static QuestionItemDetailsManager instance;

    public UITexture textureProfile;
    
    public UILabel textTitle;
    public UILabel textDesc;
    
    public UILabel textName;
    public UILabel textDate;
    public UILabel textPickAnswer;

    public UISprite spriteLikeSelected;
    public UISprite spriteLikeUnselected;

    public QuestionContent questionContent;

    private Coroutine coroutine;

    public GameObject prefabNewAnswer;
    public GameObject activeObjectNewAnswer;

    public QuestionPageManager questionPageManager;

    public UILabel textPreShareCoins;
    public UILabel textPostShareCoins;

    public UISprite spriteShareCoin;

    // Use this for initialization
    void Awake() {
        // A second copy destroys its own GameObject, which leaves the first copy as instance.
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

    public void UpdateQuestionLiked(bool theIsEnabled) {
        // The two sprites are always set to opposite states, so exactly one of them shows.
        spriteLikeSelected.gameObject.SetActive(theIsEnabled);
        spriteLikeUnselected.gameObject.SetActive(!theIsEnabled);
    }

    public void ClickShare() {
        SocialMediaManager.instance.ShareApp(questionContent.title, questionContent.details + " - Unduh aplikasi 'Bola Hadiah - Pulsa Gratis' sekarang juga dan jawab untuk mendapat pulsa gratis!");
        if(!questionContent.isShared) {
            // Only a question not already shared is recorded, using its id parsed as an int.
            // int.Parse throws if questionId is not a whole number.
            MenuManager.instance.isSharingQuestion = int.Parse(questionContent.questionId);
        }
    }
    
    public void ClickLike() {
        if(string.IsNullOrEmpty(UserManager.instance.userId)) {
            MenuManager.instance.CreateLoginObject();
        } else {
            ServerManager.instance.DBLikeQuestion(
                UserManager.instance.userId, 
                questionContent.questionId);
        }
    }

    public void ClickNewAnswer() {
        if(string.IsNullOrEmpty(UserManager.instance.userId)) {
            MenuManager.instance.CreateLoginObject();
        }
        else {
            // Logged-in users are switched to the new-answer home menu.
            HomeManager.instance.SwitchHomeMenu(HOME_MENU.HM_NEW_ANSWER);
        }
    }
    
    public void ClickViewProfile() {
        if(string.IsNullOrEmpty(UserManager.instance.userId)) {
            MenuManager.instance.CreateLoginObject();
        } else {
        }
    }
    
}
