using UnityEngine;

/// <summary>
/// One thing the player can buy: a car or level (coins), a coin pack, double coins, no ads or the
/// offer pack (money, through billing). Only the lock flag is stored; the rest is set up by
/// Profile.initialize and PluginIAP each session.
/// </summary>
public class ShopItem
{
	public enum Type
	{
		UnlockableCar,
		UnlockableLevel,
		CurrencyPack,
		DoubleCoins,
		NoAds,
		Pack
	}

	/// <summary>
	/// Coins is the zero value, so Prices' car and level currency arrays default to coins.
	/// </summary>
	public enum CurrencyType
	{
		Coins,
		Money
	}

	private Type mType;
	private CurrencyType mCurrencyType;
	private string sDebugID = string.Empty;
	private string sIAPID = string.Empty;
	private string sPriceFormatted = string.Empty;
	private float fPriceNumeric;
	private int nCurrencyAmount;
	private bool bConsumable;
	private bool bLocked = true;

	public void setDebugID(string id_)
	{
		sDebugID = id_;
	}

	public void setType(Type type_)
	{
		mType = type_;
	}

	public Type getType()
	{
		return mType;
	}

	public void setCurrencyType(CurrencyType currency_type_)
	{
		mCurrencyType = currency_type_;
	}

	public CurrencyType getCurrencyType()
	{
		return mCurrencyType;
	}

	/// <summary>
	/// Coins for coin items; the store's price in its currency for money items.
	/// </summary>
	public void setPriceNumeric(float price_)
	{
		fPriceNumeric = price_;
	}

	public float getPriceNumeric()
	{
		return fPriceNumeric;
	}

	public void setPriceFormatted(string price_)
	{
		sPriceFormatted = price_;
	}

	/// <summary>
	/// Coins as a number; for money items the store's text, empty until billing has answered.
	/// </summary>
	public string getPriceFormatted()
	{
		if (mCurrencyType == CurrencyType.Coins)
		{
			return KitUtil.getNumberFormatted((int)fPriceNumeric);
		}

		return sPriceFormatted;
	}

	public void setIAPID(string id_)
	{
		sIAPID = id_;
	}

	public string getIAPID()
	{
		return sIAPID;
	}

	public void setPackCurrencyAmount(int amount_)
	{
		nCurrencyAmount = amount_;
	}

	public int getCurrencyAmount()
	{
		return nCurrencyAmount;
	}

	public void setConsumable(bool consumable_)
	{
		bConsumable = consumable_;
	}

	public bool isConsumable()
	{
		return bConsumable;
	}

	public bool isLocked()
	{
		return bLocked;
	}

	public void unlock()
	{
		KitDebugInfo.d("ShopItem.unlock: " + sDebugID);

		bLocked = false;
	}

	/// <summary>
	/// id_ is the item's key (e.g. "m3" for car 3); each field key is id_ followed by its Profile
	/// sID_ suffix.
	/// </summary>
	public virtual void save(string id_)
	{
		StorageBase.saveBool(id_ + Profile.sID_ShopItem_bLocked, bLocked);
	}

	public virtual void load(string id_)
	{
		bLocked = StorageBase.loadBool(id_ + Profile.sID_ShopItem_bLocked, bLocked);
	}

	/// <summary>
	/// An item bought on either side stays bought. Returns true if the local value changed.
	/// </summary>
	public virtual bool loadBestValues(string id_)
	{
		if (bLocked && !StorageBase.loadBool(id_ + Profile.sID_ShopItem_bLocked, true))
		{
			bLocked = false;
			return true;
		}

		return false;
	}
}
