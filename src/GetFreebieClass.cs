/*
 * Describes one reward offer: the enum names its kind, such as energy, coin drop or a social or ad
 * task, and the class records amount, labels and repeatability.
 */
using UnityEngine;

public enum FREEBIES_TYPE
{
    ENERGY,
    COIN_DROP,
    REWARD,
    FT_WATCH_AD,
    FT_RATE,
    FT_FACEBOOK,
    FT_INSTAGRAM,
    FT_TWITTER,
    FT_YOUTUBE,
}
public class FreebiesContent
{
    public FREEBIES_TYPE type;
    public int amount;
    public bool isRepeatable;
    public string contentName;
    public string accountName;
    public string id;


    /// <summary>
    /// Parameter order differs from field order, with theAmount between the two strings.
    /// </summary>
    public FreebiesContent(string theId, string theContentName,int theAmount,string theAccountName, FREEBIES_TYPE theType, bool theIsRepeatable)
    {
        id = theId;
        type = theType;
        amount = theAmount;
        accountName = theAccountName;
        contentName = theContentName;
        isRepeatable = theIsRepeatable;
    }
}
