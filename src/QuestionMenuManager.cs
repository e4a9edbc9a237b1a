/*
 * Holds an inspector-assigned array of problem menu items and nothing else.
 */
using UnityEngine;

public class QuestionMenuManager : MonoBehaviour {
    public QuestionMenuItemHelper[] itemHelper;

    void Start () {
	
	}

    void Update () {
	
	}
}
