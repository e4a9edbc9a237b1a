/*
 * Holds the widgets and movie data of one home list item; its click handler returns at once when
 * movieId is null or empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class HomeItemHelper : MonoBehaviour {

    public UITexture textureImage;
    public UILabel textTitle;
    public UILabel textDesc;
    public UILabel textSponsored;
    public UILabel textAction;
    public UILabel textLoadMore;

    public string movieId;
    public List<string> movieCategory;

    public bool isNews;

    // Use this for initialization
    void Start () {
        
    }
	
	// Update is called once per frame
	void Update () {
        
	}

    public void ButtonClick () {
        if (string.IsNullOrEmpty(movieId)) {
            return;
        }
    }
}
