/*
 * Wraps one instantiated prefab so an ObjectPool can reuse it. The constructor creates it under a
 * parent, hidden and inactive. onEnable activates it and records the owning pool, and onDisable
 * returns it to the idle state. Visibility is tracked apart from activation: setVisible and
 * onDisable toggle renderers through the PropObject's filters and projector.
 */
using UnityEngine;

public class PooledObject
{
	public GameObject mObject;

	public PropObject pProp;
	public ObjectPool pParent;
	/// <summary>
	/// Reset to -1 when the object is constructed and whenever it is disabled.
	/// </summary>
	public int nUserData;
	public bool bEnabled;
	public bool bVisible;
	public int nDebugId;

	//
	// ctor
	//

	public PooledObject( GameObject prefab_, GameObject parent_, int debug_id_ )
	{
		if ( prefab_ == null )
		{
			KitDebugInfo.e( "Null prefab" );
			return;
		}
		if ( mObject != null )
		{
			KitDebugInfo.e( "Object already instantiated" );
			return;
		}
		mObject = Object.Instantiate( prefab_ ) as GameObject;
		if ( mObject == null )
		{
			KitDebugInfo.e( "Cannot instantiate" );
			return;
		}
		nDebugId = debug_id_;
		mObject.name = mObject.name + " [id=" + debug_id_ + "]";
		mObject.transform.parent = parent_.transform;
		pProp = mObject.GetComponent<PropObject>();
		pParent = null;
		nUserData = -1;
		bEnabled = false;
		bVisible = false;
		enableRenderers( false );
		mObject.SetActive( false );
	}

	/// <summary>
	/// Does nothing without a PropObject or its filter array; the projector is only toggled when
	/// the filter array exists.
	/// </summary>
	void enableRenderers( bool enable_ )
	{
		if ( pProp == null )
		{
			return;
		}
		if ( pProp.pFilter == null )
		{
			return;
		}
		for ( int i = 0, iCount = pProp.pFilter.Length; i < iCount; i++ )
		{
			pProp.pFilter[i].renderer.enabled = enable_;
		}
		if ( pProp.pProjector != null )
		{
			pProp.pProjector.enabled = enable_;
		}
	}

	public void onEnable( ObjectPool parent_ )
	{
		if ( bEnabled )
		{
			return;
		}
		pParent = parent_;
		bEnabled = true;
		mObject.SetActive( true );
	}

	/// <summary>
	/// With visible_off_too_ false the renderers keep their state, so the object can later be
	/// reactivated with bVisible still true.
	/// </summary>
	public void onDisable( bool visible_off_too_ )
	{
		if ( !bEnabled )
		{
			return;
		}
		if ( visible_off_too_ )
		{
			bVisible = false;
			enableRenderers( false );
		}
		if ( pProp != null )
		{
			pProp.onDisable();
		}
		pParent = null;
		bEnabled = false;
		nUserData = -1;
		mObject.SetActive( false );
	}

	/// <summary>
	/// Skips the renderer loop when the requested state already matches the cached bVisible.
	/// </summary>
	public void setVisible( bool visible_ )
	{
		if ( bVisible == visible_ )
		{
			return;
		}
		bVisible = visible_;
		enableRenderers( visible_ );
	}
}
