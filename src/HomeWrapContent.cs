/*
 * Maps each wrapped row's vertical position onto a repeating index from 1 to 3 before the base
 * class fills the item.
 */
using UnityEngine;

public class HomeWrapContent : UIWrapContent
{
    protected override void UpdateItem(Transform item, int index)
    {
        // Calculate the index of this object
        int realIndex = Mathf.RoundToInt(item.localPosition.y / this.itemSize) -1;

        // y = -4 × itemSize gives realIndex -5, so 5 becomes 2; y = 0 gives 1; y = 2 × itemSize
        // gives -1, which becomes 2.
        int newRealIndex = -realIndex;
        int maxItem = 3;
        if (newRealIndex <= 0)
        {
            if (newRealIndex % maxItem == 0)
            {
                newRealIndex = maxItem;
            }
            else
            {
                newRealIndex = maxItem + (maxItem * (-newRealIndex / maxItem) + newRealIndex);
            }
        }
        else if (newRealIndex > maxItem)
        {
            if (newRealIndex % maxItem == 0)
            {
                newRealIndex = maxItem;
            }
            else
            {
                newRealIndex = newRealIndex - (maxItem * (newRealIndex / maxItem));
            }
        }

        base.UpdateItem(item, newRealIndex);
    }
}
