/*
 * One selectable answer row: selecting it records its answerNum in HomeManager's answer list and
 * shows the selected sprite.
 */
using UnityEngine;

public class QuestionDetailsReplyItem : MonoBehaviour {
    
    public UILabel textBody;
    
    public AnswerContent answerContent;

    public int answerNum;

    public UISprite spriteSelected;

    public Coroutine coroutine;
    
    // Use this for initialization
    void Start () {
    }
    
    // Update is called once per frame
    void Update () {
    }
    
    public void UpdateLikeDislikeCount() {
    }
    
    public void SelectAnswer() {
        // For an answer not yet listed, HomeManager first drops its earliest entry; an answer
        // already in the list skips that step.
        if(!HomeManager.instance.IsAnswerAlreadyInList(answerNum)) {
            HomeManager.instance.RemoveEarliestAnswerEntry();
        }
        
        if(HomeManager.instance.AddAnswerToList(answerNum)) {
            // The sprite is shown only when AddAnswerToList reports success.
            spriteSelected.gameObject.SetActive(true);
        }
    }
}
