/*
 * Shows the answer screen for the question held by QuestionDetailsManager, with one instance at a
 * time. The answer image is loaded on request. Going back to the question sets the shared viewing
 * flag before the question image loads.
 */
using UnityEngine;

public class AnswerManager : MonoBehaviour
{
    public static AnswerManager instance;

    public UITexture textureAnswer;
    public UILabel textScore;
    public UILabel textAnswer;
    public UILabel textAnswerDetails;
    public UILabel textDiamond;

    public UISprite spriteQuestion;
    public UISprite spriteAnswer;

    public UIScrollView scrollView;

    public Coroutine coroutine;

    void Awake()
    {
        // A second copy destroys its own GameObject, so the first instance stays the one that
        // other code reaches.
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        instance = this;
    }

    void Start()
    {
    }

    void Update()
    {
    }

    public void LoadAnswerImage()
    {
        coroutine = StartCoroutine(ImageManager.instance.LoadCachedImage(QuestionDetailsManager.instance.contentDetails.fullDetails.answerUrl,
            textureAnswer));
    }

    public void SelectViewQuestion()
    {
        if(QuestionDetailsManager.instance.isViewingQuestion)
        {
            return;
        }

        QuestionDetailsManager.instance.SetViewQuestion(true);

        QuestionDetailsManager.instance.questionManager.LoadQuestionImage();
    }

    public void SelectShare()
    {
    }
}
