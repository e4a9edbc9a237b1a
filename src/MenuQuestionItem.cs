/*
 * One row of a question list, bound to a QuestionContentLite. Tapping the question leaves the
 * account menu if it is open, switches home to the question view and asks the server for that
 * question's details.
 */
using UnityEngine;

public class MenuQuestionItem : MonoBehaviour 
{
    public UITexture textureProfile;
    public UILabel textTitle;
    public UILabel textName;
    public UILabel textReply;
    public UILabel textAmount;

    public UISprite spriteCoin;
    public UISprite spriteCheck;
    public UISprite spriteBg;
    

    public QuestionContentLite questionContentLite;

    Coroutine coroutine;

    void Start () 
    {
        textureProfile.gameObject.SetActive(false);
    }
    
    void Update () 
    {
    }

    public void ClickProfile()
    {
        UnityEngine.Debug.Log("Click profile");

        // Taps on a profile do nothing while the account menu is open. With no signed-in user the
        // login screen opens; otherwise nothing further happens.
        if(AccountMenuManager.instance != null)
        {
            return;
        }

        if(string.IsNullOrEmpty(UserManager.instance.userId))
        {
            MenuManager.instance.CreateLoginObject();
            return;
        }
    }

    public void ClickQuestion()
    {
        UnityEngine.Debug.Log("Click question : " + questionContentLite.questionId);

        if(AccountMenuManager.instance != null)
        {
            TopBarManager.instance.SelectBackButton();
        }

        HomeManager.instance.SwitchHomeMenu(HOME_MENU.HM_QUESTION);

        ServerManager.instance.DBGetQuestionDetails(UserManager.instance.userId,
            questionContentLite.questionId);
    }

    public void ClickEdit()
    {
    }
}
