/*
 * Fetches upgrade records through the Upgrades request API, which is asked for records of type
 * EvrarioUpgrade with a cache timeout. The cache path and the server path both turn the hits into
 * an array and report to the same delegate method, and the cached flag tells the two apart. A
 * failure reports null instead.
 */
using UnityEngine;
using Evrario;
using System.Collections.Generic;
using EvrarioRequests;
using Core.Utils;

/// <summary>
/// Requests EvrarioUpgrade records and passes them to the delegate as an array.
/// </summary>
public class UpgradesServer : BaseServer 
{
	
	private IDelegate m_delegate;
	
	/// <summary>
	/// A failed request gives null upgrades.
	/// </summary>
	public interface IDelegate
	{
		void GotUpgrades(EvrarioUpgrade[] upgrades, bool cached);
	}

	/// <summary>
	/// The delegate is also passed to the base as a RequestBaseBehaviour, and the as cast yields
	/// null when the delegate isn't one.
	/// </summary>
	public UpgradesServer( IDelegate myDelegate ) : base( myDelegate as RequestBaseBehaviour )
	{
		m_delegate = myDelegate;
	}
	
	public void RequestUpgrades()
	{
		CacheSearchCriteria criteria = new CacheSearchCriteria();
		criteria.type = typeof(EvrarioUpgrade);
		criteria.includeInServerResponse = false;

		Upgrades.GetUpgrades(new BaseOptions() { cacheTimeOut = 300000 }, criteria, HandleRequestFail, HandleRequestSuccess, HandleCacheSuccess);
	}
	
	void HandleCacheSuccess( ResponseObjectHandler objHandler )
	{
		m_delegate.GotUpgrades( HandleResponse(objHandler), true );
	}

	void HandleRequestSuccess( ResponseObjectHandler objHandler )
	{		
		m_delegate.GotUpgrades( HandleResponse(objHandler), false );
	}
	
	/// <summary>
	/// Hits are copied in index order. A response with zero hits gives an empty array rather than
	/// null, so callers can tell an empty result from a failure.
	/// </summary>
	EvrarioUpgrade[] HandleResponse( ResponseObjectHandler objHandler )
	{
		List<EvrarioUpgrade> evrarioUpgrades = new List<EvrarioUpgrade>();
		for( int i=0; i<objHandler.GetNumHits();++i ) 
		{
			evrarioUpgrades.Add( objHandler.GetHitFromIndex<EvrarioUpgrade>(i) );
		}
		
		return evrarioUpgrades.ToArray();
	}

	void HandleRequestFail( System.Collections.Hashtable errorTable )
	{
		m_delegate.GotUpgrades( null, false );
	}
}
