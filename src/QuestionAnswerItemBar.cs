using UnityEngine;

/// <summary>
/// Holds references for one answer result bar.
/// </summary>
public class QuestionAnswerItemBar : MonoBehaviour {

    public UIProgressBar progressBar;

    public UISprite spriteStar;
    public UISprite spriteBar;

    public UILabel textAnswer;
    public UILabel textPercentage;
    
    // Use this for initialization
    void Start () {
    }
    
    // Update is called once per frame
    void Update () {
    }
}
