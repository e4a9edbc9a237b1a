using UnityEngine;
using System;
using System.Globalization;

/// <summary>
/// Singleton of small helpers: label text and colours, number and date formats, server strings,
/// sharing and value tweens.
/// </summary>
public class MiscHelper : MonoBehaviour {
    public static MiscHelper instance;

    void Awake() {
        if(instance != null && instance != this) {
            Destroy(gameObject);
            return;
        }
        instance = this;
    }

    public void ChangeText(UILabel theLabel, string theText) {
        if(theLabel != null) {
            theLabel.text = theText;
        }
    }

    public void ChangeTextColor(UILabel theLabel, Color theColor) {
        if(theLabel != null) {
            theLabel.color = theColor;
        }
    }

    public void ChangeColor(UISprite theSprite, Color theColor) {
        if(theSprite != null) {
            theSprite.color = theColor;
        }
    }

    /// <summary>
    /// Whole number with comma thousands separators, e.g. 10000 gives "10,000".
    /// </summary>
    public string FormatDisplayValue(float theValue) {
        return theValue.ToString("#,0", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// A missing value or the literal "null" from the server becomes an empty string.
    /// </summary>
    public string GetStringFromDatabase(string theValue) {
        if(theValue == null || theValue == "null") {
            return string.Empty;
        }
        return theValue;
    }

    public string ConvertDateTimeToServerFormatString(DateTime theDate) {
        return theDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Returns null for a null or empty string.
    /// </summary>
    public string[] SplitString(string theString, char theSeparator) {
        if(string.IsNullOrEmpty(theString)) {
            return null;
        }
        return theString.Split(theSeparator);
    }

    public void ShareText(string theTitle, string theText) {
        Application.OpenURL("mailto:?subject=" + Uri.EscapeDataString(theTitle) + "&body=" + Uri.EscapeDataString(theText));
    }

    /// <summary>
    /// Tweens a value from theFrom to theTo over theTime seconds, calling theUpdateMethod on
    /// theUpdateTarget each step and theCompleteMethod on theCompleteTarget at the end.
    /// </summary>
    public void ChangeValueUpdate(GameObject theTarget, float theTime, float theFrom, float theTo,
        GameObject theUpdateTarget, string theUpdateMethod, GameObject theCompleteTarget, string theCompleteMethod) {
        iTween.ValueTo(theTarget, iTween.Hash("from", theFrom, "to", theTo, "time", theTime,
            "onupdate", theUpdateMethod, "onupdatetarget", theUpdateTarget,
            "oncomplete", theCompleteMethod, "oncompletetarget", theCompleteTarget));
    }
}
