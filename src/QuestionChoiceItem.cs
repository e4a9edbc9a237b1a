/*
 * One answer choice button. UpdateDisplay clears it and, for a non-empty choice, shows the sprite
 * and text and remembers the choice. SelectButton then submits that choice to QuestionManager when
 * one exists.
 */
using UnityEngine;

public class QuestionChoiceItem : MonoBehaviour
{
    public UISprite spriteChoice;
    public UILabel textChoice;
    
    public string choice;

    void Start()
    {
    }

    void Update()
    {
    }

    public void UpdateDisplay(string theChoice)
    {
        MiscHelper.instance.ChangeText(textChoice, string.Empty);
        spriteChoice.gameObject.SetActive(false);

        Debug.Log("theChoice : " + theChoice);
        
        // An empty choice leaves the button hidden with a blank label.
        if (string.IsNullOrEmpty(theChoice))
        {
            return;
        }

        spriteChoice.gameObject.SetActive(true);
        MiscHelper.instance.ChangeText(textChoice, theChoice);

        choice = theChoice;
    }

    public void SelectButton()
    {
        if (QuestionManager.instance == null)
        {
            return;
        }

        QuestionManager.instance.SubmitAnswer(choice);
    }
}
