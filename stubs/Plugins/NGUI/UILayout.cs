// Replacement for the NGUI UI library: the layout helpers (UITable, UIGrid, UIScrollView, UIWrapContent).
// Tables and grids lay their active children out in a column; UIWrapContent hands each child its row
// index. Own code, not NGUI's.
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour
{
	public float cellHeight = 100f;

	// Rows go downwards from y = 0; a row with ForceTableSort uses its measured height.
	public void Reposition()
	{
		float y = 0f;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (!child.gameObject.activeSelf) continue;
			Vector3 p = child.localPosition;
			child.localPosition = new Vector3(p.x, y, p.z);
			ForceTableSort size = child.GetComponent<ForceTableSort>();
			y -= (size != null && size.sizeOffsetY > 0f) ? size.sizeOffsetY : cellHeight;
		}
	}
}

public class UITable : UIWidgetContainer
{
}

public class UIGrid : UIWidgetContainer
{
}

public class UIScrollView : MonoBehaviour
{
	// Scrolling moves the panel and its clip offset by opposite amounts; this undoes it.
	public void ResetPosition()
	{
		UIPanel panel = GetComponent<UIPanel>();
		if (panel == null) return;
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(p.x + panel.clipOffset.x, p.y + panel.clipOffset.y, p.z);
		panel.clipOffset = Vector2.zero;
	}
}

public class UIWrapContent : MonoBehaviour
{
	public int itemSize = 100;

	protected virtual void Start()
	{
		SortBasedOnScrollMovement();
	}

	// Puts the children one itemSize apart downwards and tells each its row index.
	public void SortBasedOnScrollMovement()
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			Vector3 p = child.localPosition;
			child.localPosition = new Vector3(p.x, -i * itemSize, p.z);
			UpdateItem(child, Mathf.RoundToInt(-child.localPosition.y / itemSize));
		}
	}

	protected virtual void UpdateItem(Transform item, int index)
	{
	}
}
