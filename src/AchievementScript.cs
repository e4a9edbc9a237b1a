/*
 * Holds one achievement's display text, image location, progress toward a target count, experience
 * and point values and redemption flags, plus a title-and-body message pair. Both classes only
 * copy constructor arguments into public fields that callers may change later.
 */
using UnityEngine;

public class AchievementContent
{
	public string id;
	public string	position;
	public string title;
	public string	desc;
	public string	imageUrl;
	public int amountNeeded;
	public int progress;
	public int exp;
	public int point;
	public bool canBeRedeemed;
	public bool hasBeenRedeemed;

	/// <summary>
	/// Arguments are positional: theAmount fills amountNeeded, and the two bools come last,
	/// redeemable before redeemed.
	/// </summary>
	public AchievementContent(string theId, string thePosition, string theTitle, string theDesc, string theImageUrl, int theAmount, int theProgress,int theExp , int thePoint, bool theCanBeRedeemed, bool theHasBeenRedeemed)
	{
		id = theId;
		position = thePosition;
		title = theTitle;
		desc = theDesc;
		imageUrl = theImageUrl;
		amountNeeded = theAmount;
		progress = theProgress;
		exp = theExp;
        point = thePoint;
		canBeRedeemed = theCanBeRedeemed;
		hasBeenRedeemed = theHasBeenRedeemed;
	}
}

public class RedeemAchievementContent
{
	public string title;
	public string body;

	public RedeemAchievementContent(string theTitle, string theBody)
	{
		title = theTitle;
		body = theBody;
	}
}
