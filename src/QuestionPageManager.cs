using UnityEngine;

public class QuestionPageManager : MonoBehaviour {

    public UILabel textPage;
    
    // Use this for initialization
    void Start () {
    }
    
    // Update is called once per frame
    void Update () {
    }
}
