/*
 * Carries one user's identity, contact, avatar location, numeric standing and a friendship flag,
 * copied once from constructor arguments into public mutable fields.
 */
using UnityEngine;

public class FriendProfile
{
	public string userId;
	public string fullName;
	public string userName;
	public string avatarUrl;
	public string phone;
	public int points;
	public int coins;
	public int exp;
	public int level;
	public int totalExp;
	public int totalRedeemed;
	public bool isFriend;
	public string title;

	/// <summary>
	/// theTitle sits between theTotalExp and theTotalRedeemed, out of field order, and swapping
	/// adjacent int arguments would still compile.
	/// </summary>
	public FriendProfile(string theId, string theFullName,string theUserName, string theAvatarUrl, string thePhone, int thePoints, int theCoins,int theExp,int theLevel, int theTotalExp,string theTitle, int theTotalRedeemed, bool theIsFriend)
	{
		userId = theId;
        fullName = theFullName;
		userName = theUserName;
		avatarUrl = theAvatarUrl;
		phone = thePhone;
		points = thePoints;
        coins = theCoins;
		exp = theExp;
		level = theLevel;
		totalExp = theTotalExp;
        totalRedeemed = theTotalRedeemed;
		isFriend = theIsFriend;
		title = theTitle;
	}
}
