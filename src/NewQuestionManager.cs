/*
 * Form for posting a new question with a title and a description. Both inputs are cleared on start
 * and mirrored into their labels as they change. On submit they are checked and then sent for the
 * signed-in user, and cancelling goes back to the main home menu.
 */
using UnityEngine;

public class NewQuestionManager : MonoBehaviour
{
    public static NewQuestionManager instance;

    public UILabel textTitle;
    public UILabel textDesc;
    public UIInput uiInputTitle;
    public UIInput uiInputDesc;

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        instance = this;
    }

    void Start()
    {
        // Clearing the inputs and then calling both typing handlers keeps the labels in step with
        // the emptied inputs.
        uiInputTitle.value = string.Empty;
        uiInputDesc.value = string.Empty;

        OnTypingTitleChange();
        OnTypingDescChange();
    }

    void Update()
    {
    }

    public void ClickCancel()
    {
        HomeManager.instance.SwitchHomeMenu(HOME_MENU.HM_MAIN);
    }

    public void ClickSubmit()
    {
        if (string.IsNullOrEmpty(uiInputTitle.value) ||
            string.IsNullOrEmpty(uiInputDesc.value))
        {
            PopUpManager.instance.UpdatePopUpMessage("ERROR", "Judul dan pesan harus diisi!", string.Empty);
            return;
        }
        // The minimum lengths are 11 characters for the title and 25 for the description, so a
        // 10-character title is refused even with a long description.
        if (uiInputTitle.value.Length < 11 ||
            uiInputDesc.value.Length < 25)
        {
            PopUpManager.instance.UpdatePopUpMessage("ERROR", "Judul atau pesan terlalu pendek!", string.Empty);
            return;
        }

        ServerManager.instance.DBAddNewQuestion(UserManager.instance.userId, uiInputTitle.value,
            uiInputDesc.value);
    }
    
    public void OnTypingTitleChange()
    {
        MiscHelper.instance.ChangeText(textTitle, uiInputTitle.value);
    }

    public void OnTypingDescChange()
    {
        MiscHelper.instance.ChangeText(textDesc, uiInputDesc.value);
    }
}
