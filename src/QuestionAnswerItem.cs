/*
 * Sends the user's chosen answers for the active question to the server when submit is clicked. It
 * reads shared state from singleton managers: the user id and location from UserManager, the
 * active question and its answer limits from ContentManager, and the chosen answer numbers from
 * HomeManager.answerList. The checks run in order, and the first one that fails stops the submit.
 */
using UnityEngine;

using System;

public class QuestionAnswerItem : MonoBehaviour {

    public UISprite spriteSelected;

    // Use this for initialization
    void Start () {
    }
    
    // Update is called once per frame
    void Update () {
    }
    
    public void ClickSubmit() {
        // Nothing is sent while an app update is pending, before the user is logged in, or while
        // no question is active.
        if(GlobalManager.instance.IsUpdateNeeded()) {
            return;
        }
        
        // A null or empty user id counts as logged out, so the login screen opens instead of
        // sending anything.
        if(string.IsNullOrEmpty(UserManager.instance.userId)) {
            MenuManager.instance.CreateLoginObject();
            return;
        }

        if(ContentManager.instance.activeQuestion == null) {
            return;
        }

        if (ContentManager.instance.activeQuestion != null &&
            HomeManager.instance.answerList.Count < ContentManager.instance.activeQuestion.minAnswers) {
            // When the minimum equals the maximum, the popup asks for exactly that many answers;
            // otherwise it asks for at least the minimum. The maximum itself is not checked here.
            if(ContentManager.instance.activeQuestion.minAnswers == ContentManager.instance.activeQuestion.maxAnswers) {
                PopUpManager.instance.UpdatePopUpMessage("ERROR", 
                    "Anda harus memilih " + ContentManager.instance.activeQuestion.minAnswers + " jawaban!", 
                    string.Empty);
            }
            else {
                PopUpManager.instance.UpdatePopUpMessage("ERROR", 
                    "Anda harus memilih paling sedikit " + ContentManager.instance.activeQuestion.minAnswers + " jawaban!", 
                    string.Empty);
            }
            return;
        }

        // Each of the ten flags is "1" when that answer number is in the list and "0" otherwise.
        // List.Find returns the matching value, or 0 (the default for int) when nothing matches,
        // so answers {2, 5} give 0,1,0,0,1,0,0,0,0,0. Numbers outside 1 to 10 are not sent.
        ServerManager.instance.DBAddNewAnswer(UserManager.instance.userId, 
            ContentManager.instance.activeQuestion.questionId, 
            (HomeManager.instance.answerList.Find(delegate (int x) { return x == 1; })==0) ? "0": "1", 
            (HomeManager.instance.answerList.Find(delegate (int x) { return x == 2; })==0) ? "0": "1", 
            (HomeManager.instance.answerList.Find(delegate (int x) { return x == 3; })==0) ? "0": "1", 
            (HomeManager.instance.answerList.Find(delegate (int x) { return x == 4; })==0) ? "0": "1", 
            (HomeManager.instance.answerList.Find(delegate (int x) { return x == 5; })==0) ? "0": "1", 
            (HomeManager.instance.answerList.Find(delegate (int x) { return x == 6; })==0) ? "0": "1", 
            (HomeManager.instance.answerList.Find(delegate (int x) { return x == 7; })==0) ? "0": "1", 
            (HomeManager.instance.answerList.Find(delegate (int x) { return x == 8; })==0) ? "0": "1", 
            (HomeManager.instance.answerList.Find(delegate (int x) { return x == 9; })==0) ? "0": "1", 
            (HomeManager.instance.answerList.Find(delegate (int x) { return x == 10; })==0) ? "0": "1", 
            UserManager.instance.currentLatitude,
            UserManager.instance.currentLongitude);
    }
    
    
}
