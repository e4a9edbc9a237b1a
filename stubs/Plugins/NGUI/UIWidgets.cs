// Replacement for the NGUI UI library: the widgets the game uses (UIWidget, UILabel, UISprite, UITexture,
// UIInput, UIProgressBar, UIRoot) as plain MonoBehaviours that hold their values. Own code, not NGUI's.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = new Color(1f, 1f, 1f, 1f);
	public int height = 100;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIInput : MonoBehaviour
{
	// The label that shows the typed text (set by the scene builder, may stay null).
	public UILabel label;
	string current = "";

	public string value
	{
		get { return current; }
		set
		{
			current = value ?? "";
			if (label != null) label.text = current;
		}
	}

	public string text { get { return value; } set { this.value = value; } }
}

public class UIProgressBar : MonoBehaviour
{
	public float value;
}

public class UIRoot : MonoBehaviour
{
}
