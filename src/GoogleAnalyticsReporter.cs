/*
 * Implements the analytics reporter by forwarding each call unchanged to the static Analytics
 * class; it keeps no state of its own.
 */
using UnityEngine;


public class GoogleAnalyticsReporter : IAnalyticsReporter
{
	public GoogleAnalyticsReporter()
	{
	}


	public void SetUserID( int userID )
	{
		Analytics.SetUserID( userID );
	}


	public void ClearUserID()
	{
		Analytics.ClearUserID();
	}


	public void ReportChangeState( string state )
	{
		Analytics.changeScreen( state );
	}


	/// <summary>
	/// value defaults to -1 when a caller gives none, and that -1 is passed on as is.
	/// </summary>
	public void ReportEvent( string category, string name, int value = -1 )
	{
		Analytics.reportEvent( category, name, value );
	}


	public void ReportPurchase( int transactionID, int itemID, string itemName, string itemCategory, int price )
	{
		Analytics.reportPurchase( transactionID, itemID, itemName, itemCategory, price );
	}


	public void ReportException( string message, bool isFatal = true )
	{
		Analytics.reportException( message, isFatal );
	}


	public void ReportSessionEnd()
	{
		Analytics.reportSessionEnd();
	}
}
