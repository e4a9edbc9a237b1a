/*
 * Maps each recycled row's vertical position to an entry of ContentManager.redeemersHelper,
 * wrapping around so the entries repeat in a cycle. SpecialMenuWinnersManager then fills the row,
 * and the base wrap logic runs after that.
 */
using UnityEngine;

public class SpecialMenuWinnersWrapContent : UIWrapContent {

    protected override void UpdateItem(Transform item, int index) {

        int realIndex = Mathf.RoundToInt (item.localPosition.y/itemSize) - 1;
        // Negating the rounded offset makes rows further down (more negative y) map to higher
        // numbers. With itemSize 100, a row at y 0 gives realIndex -1 and adjRealIndex 1, and y
        // -100 gives 2.
        int adjRealIndex = 0 - realIndex;

        int totalRedeemerItem = 3;

        if (ContentManager.instance != null && 
            ContentManager.instance.redeemersHelper != null && 
            ContentManager.instance.redeemersHelper.Count > 0) {
            totalRedeemerItem = ContentManager.instance.redeemersHelper.Count;
        } 

        // Both branches fold adjRealIndex into 1..total. With 3 entries, 4 becomes 1, 6 becomes 3,
        // 0 becomes 3 and -1 becomes 2, continuing the cycle 2, 3, 1, 2, 3.
        if(adjRealIndex <= 0) {
            if (adjRealIndex % totalRedeemerItem == 0) {
                adjRealIndex = totalRedeemerItem;
            }
            else {
                adjRealIndex = totalRedeemerItem + ((totalRedeemerItem*(-adjRealIndex / totalRedeemerItem) + adjRealIndex));
            }
        }
        else if(adjRealIndex > totalRedeemerItem) {
            if (adjRealIndex % totalRedeemerItem == 0) {
                adjRealIndex = totalRedeemerItem;
            }
            else {
                adjRealIndex -= (totalRedeemerItem * (adjRealIndex / totalRedeemerItem));
            }
        }

        if (ContentManager.instance != null && 
            ContentManager.instance.redeemersHelper != null && 
            ContentManager.instance.redeemersHelper.Count > 0) {
            SpecialMenuWinnersItem currItem = item.GetComponent<SpecialMenuWinnersItem> ();
            if (currItem != null) {
                // Subtracts 1 to turn the 1-based cycle position into the manager's 0-based index.
                SpecialMenuWinnersManager.instance.UpdateItem (currItem, adjRealIndex-1);
            }
        }
        
        base.UpdateItem (item, index);
    }

}
