/*
 * Serializable settings for the three locations an interest point can offer: shop, tavern and
 * training grounds. Each has an inspector image plus a stored name and description. The shop also
 * has an item count and a list of devices that are always stocked, and the tavern has a warrior
 * count. The hidden loc ids act as base keys: the NameLocId and DescriptionLocId properties append
 * a suffix to them on every read, so changing a base id changes both derived keys.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class InterestPointLocationData
{
	public static readonly string LOC_ID_PREFIX_SHOP = "Map/IP_SHOP_";
	public static readonly string LOC_ID_PREFIX_TAVERN = "Map/IP_TAVERN_";
	public static readonly string LOC_ID_PREFIX_TRAINING_GROUNDS = "Map/IP_TRAINING_";

	#region DataMembers

	[SerializeField]
	private Texture2D m_shopImage;
	[SerializeField]
	private Texture2D m_tavernImage;
	[SerializeField]
	private Texture2D m_trainingGroundsImage;

	/// <summary>
	/// Default base key. With it, ShopNameLocId reads "Shop_Title" and ShopDescriptionLocId reads
	/// "Shop_Description"; these suffixes are mixed case, unlike the upper-case ones
	/// MapPlacePanelData appends.
	/// </summary>
	[SerializeField, HideInInspector]
	private string m_shopLocId = "Shop";
	[SerializeField, HideInInspector]
	private string m_tavernLocId = "Tavern";
	[SerializeField, HideInInspector]
	private string m_trainingGroundsLocId = "TrainingGrounds";

	[SerializeField, Header("Shop")]
	private string m_shopName = string.Empty;

	[SerializeField]
	private string m_shopDescription = string.Empty;

	[SerializeField]
	private int m_numItemsInShop = 10;
	/// <summary>
	/// Starts as an empty list rather than null, and the property hands out this same list, so
	/// callers can add items in place.
	/// </summary>
	[SerializeField]
	private List<WQDeviceData> m_itemsAlwaysAvailable = new List<WQDeviceData>();

	[SerializeField, Header("Tavern")]
	private string m_tavernName = string.Empty;

	[SerializeField]
	private string m_tavernDescription = string.Empty;

	[SerializeField]
	private int m_numWarriorsOnTavern = 4;

	[SerializeField, Header("TrainingGrounds")]
	private string m_trainingGroundsName = string.Empty;

	[SerializeField]
	private string m_trainingGroundsDescription = string.Empty;

	#endregion

	#region Properties

	public Texture2D ShopImage
	{
		get { return m_shopImage; }
		set { m_shopImage = value; }
	}

	public int NumItemsInShop
	{
		get { return m_numItemsInShop; }
		set { m_numItemsInShop = value; }
	}

	public List<WQDeviceData> ItemsAlwaysAvailable
	{
		get { return m_itemsAlwaysAvailable; }
		set { m_itemsAlwaysAvailable = value; }
	}

	[HideInInspector]
	public string ShopLocId
	{
		get { return m_shopLocId; }
		set { m_shopLocId = value; }
	}

	public string ShopNameLocId
	{
		// Built on each read and never stored, so the only way to change it is the ShopLocId
		// setter.
		get { return m_shopLocId + "_Title"; }
	}

	public string ShopDescriptionLocId
	{
		get { return m_shopLocId + "_Description"; }
	}

	public string TavernNameLocId
	{
		get { return m_tavernLocId + "_Title"; }
	}

	public string TavernDescriptionLocId
	{
		get { return m_tavernLocId + "_Description"; }
	}

	public string TrainingGroundsNameLocId
	{
		get { return m_trainingGroundsLocId + "_Title"; }
	}

	public string TrainingGroundsDescriptionLocId
	{
		get { return m_trainingGroundsLocId + "_Description"; }
	}

	public string ShopName
	{
		get { return m_shopName; }
		set { m_shopName = value; }
	}

	public string ShopDescription
	{
		get { return m_shopDescription; }
		set { m_shopDescription = value; }
	}

	public int NumWarriorsOnTavern
	{
		get { return m_numWarriorsOnTavern; }
		set { m_numWarriorsOnTavern = value; }
	}

	public string TavernLocId
	{
		get { return m_tavernLocId; }
		set { m_tavernLocId = value; }
	}

	public Texture2D TavernImage
	{
		get { return m_tavernImage; }
		set { m_tavernImage = value; }
	}

	public string TrainingGroundsLocId
	{
		get { return m_trainingGroundsLocId; }
		set { m_trainingGroundsLocId = value; }
	}

	public Texture2D TrainingGroundsImage
	{
		get { return m_trainingGroundsImage; }
		set { m_trainingGroundsImage = value; }
	}

	#endregion
}
