using UnityEngine;

/// <summary>
/// A fixed set of copies of one prefab under one parent. enable hands out a copy that is not in
/// use, disable takes it back. mList holds every copy, in use or not. A null prefab gives an empty
/// pool (a prop that the level does not have).
/// </summary>
public class ObjectPool
{
	public struct Item
	{
		public PooledObject pData;
	}

	public class Items
	{
		public int nItems;
		public Item[] mList;
	}

	public Items mList = new Items();

	/// <summary>
	/// name_ is not used: PooledObject names each copy after the prefab and its index.
	/// </summary>
	public ObjectPool(int size_, GameObject prefab_, GameObject parent_, string name_)
	{
		mList.nItems = (prefab_ == null) ? 0 : size_;
		mList.mList = new Item[mList.nItems];
		for (int i = 0; i < mList.nItems; i++)
		{
			mList.mList[i].pData = new PooledObject(prefab_, parent_, i);
		}
	}

	/// <summary>
	/// Returns a copy that was not in use, now enabled, or null when all are in use.
	/// </summary>
	public PooledObject enable()
	{
		for (int i = 0; i < mList.nItems; i++)
		{
			PooledObject p = mList.mList[i].pData;
			if (!p.bEnabled)
			{
				p.onEnable(this);
				return p;
			}
		}
		return null;
	}

	public void disable(PooledObject obj_, bool visible_off_too_)
	{
		obj_.onDisable(visible_off_too_);
	}

	public void disableAll()
	{
		for (int i = 0; i < mList.nItems; i++)
		{
			mList.mList[i].pData.onDisable(true);
		}
	}

	public PooledObject findByGameObject(GameObject obj_)
	{
		for (int i = 0; i < mList.nItems; i++)
		{
			if (mList.mList[i].pData.mObject == obj_)
			{
				return mList.mList[i].pData;
			}
		}
		return null;
	}
}
