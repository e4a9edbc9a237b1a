/*
 * Maps each recycled row of a scrolling list onto an entry of the top scorer list by the row's
 * position. The mapping wraps round, so rows repeat the list.
 */
using UnityEngine;

public class ScoreWrapContent : UIWrapContent
{
    protected override void UpdateItem(Transform item, int index)
    {
        // A y of 0 gives realIndex 1, and a y of -itemSize gives 2.
        int slot = Mathf.RoundToInt(item.localPosition.y / itemSize) - 1;
        int realIndex = -slot;

        // Three slots is the fallback when no list is loaded; in that case rows are not filled.
        int totalSlot = 3;
        if (ContentManager.instance != null &&
            ContentManager.instance.topScorerList != null &&
            ContentManager.instance.topScorerList.Count > 0)
        {
            totalSlot = ContentManager.instance.topScorerList.Count;
        }

        // Folds realIndex into 1 to totalSlot. With 3 slots, 0 gives 3, -1 gives 2, -4 gives 2, 4
        // gives 1 and 6 gives 3.
        if (realIndex <= 0)
        {
            if (realIndex % totalSlot == 0)
            {
                realIndex = totalSlot;
            }
            else
            {
                realIndex = totalSlot + (totalSlot * (-realIndex / totalSlot) + realIndex);
            }
        }
        else if (realIndex > totalSlot)
        {
            if (realIndex % totalSlot == 0)
            {
                realIndex = totalSlot;
            }
            else
            {
                realIndex -= totalSlot * (realIndex / totalSlot);
            }
        }
        
        if(ContentManager.instance != null &&
            ContentManager.instance.topScorerList != null &&
            ContentManager.instance.topScorerList.Count > 0)
        {
            ScoreItem theItem = item.GetComponent<ScoreItem>();
            if (theItem != null)
            {
                // ScoreManager takes a zero-based index, hence the minus one.
                ScoreManager.instance.UpdateItem(theItem, realIndex - 1);
            }
        }

        base.UpdateItem(item, index);
    }
}
