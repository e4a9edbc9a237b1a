/*
 * Holds one header banner or list entry: a link, a logo URL, texts, and an id where -1 marks a
 * native ad.
 */
using UnityEngine;

public class HeaderBannerContent
{
	public string webUrl;
	public string logoImageUrl;
	public string title;
	public string body;
	public int bannerId;
	public string actionName;
	
	public HeaderBannerContent(int theId, string theLink, string theLogoUrl, string theTitle, string theBody, string theActionName)
	{
		this.webUrl = theLink;
		this.logoImageUrl = theLogoUrl;
		this.title = theTitle;
		this.body = theBody;
		this.actionName = theActionName;
		this.bannerId = theId;
	}
	
	/// <summary>
	/// Copies every field, id included, so an entry found in a list takes the new content in place
	/// without changing its position.
	/// </summary>
	public void Update(HeaderBannerContent theContent)
	{
		this.webUrl = theContent.webUrl;
		this.logoImageUrl = theContent.logoImageUrl;
		this.title = theContent.title;
		this.body = theContent.body;
		this.actionName = theContent.actionName;
		this.bannerId = theContent.bannerId;
	}
}
