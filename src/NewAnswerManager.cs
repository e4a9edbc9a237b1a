/*
 * Form for answering the active question. The typed text is mirrored into a label as it changes,
 * checked on submit, and sent to the server against ContentManager's active question. Cancelling
 * returns to the question view.
 */
using UnityEngine;

public class NewAnswerManager : MonoBehaviour 
{
    public static NewAnswerManager instance;
    
    public UILabel textQuestionTitle;
    public UILabel textQuestionDesc;
    public UILabel textAnswer;
    public UIInput uiInput;

    Coroutine coroutine;

    void Awake()
    {
        if(instance != null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        instance = this;
    }

	void Start () 
    {
	}
	
	void Update () 
    {
	}

    public void ClickCancel()
    {
        HomeManager.instance.SwitchHomeMenu(HOME_MENU.HM_QUESTION);
    }

    public void ClickSubmit()
    {
        // Empty input, or input under 10 characters, stops with an error popup; for example, 9
        // characters are refused and 10 pass.
        if (string.IsNullOrEmpty(uiInput.value))
        {
            PopUpManager.instance.UpdatePopUpMessage("ERROR", "Jawaban tidak boleh kosong!", string.Empty);
            return;
        }
        if (uiInput.value.Length < 10)
        {
            PopUpManager.instance.UpdatePopUpMessage("ERROR", "Jawaban terlalu pendek!", string.Empty);
            return;
        }
        ServerManager.instance.DBAddNewAnswerText(UserManager.instance.userId, ContentManager.instance.activeQuestion.questionId, uiInput.value);
    }
    
    public void OnTypingChange()
    {
        MiscHelper.instance.ChangeText(textAnswer, uiInput.value);
    }
}
