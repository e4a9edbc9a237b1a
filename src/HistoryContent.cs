/*
 * Holds one history entry for a user: identity, avatar location, phone, and an amount and date
 * kept as unparsed strings.
 */
using UnityEngine;

public class HistoryContent
{
	public string userId;
	public string name;
	public string avatarUrl;
	public string phone;
	public string amount;
	public string date;

	public HistoryContent(string theUserId,string theName, string theAvatarUrl, string thePhone, string theAmount, string theDate)
	{
		userId = theUserId;
		name = theName;
		avatarUrl = theAvatarUrl;
		phone = thePhone;
		amount = theAmount;
		date = theDate;
	}
}
