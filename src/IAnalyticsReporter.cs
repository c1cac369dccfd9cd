/// <summary>
/// Reports screens, events, purchases and exceptions to an analytics service.
/// </summary>
public interface IAnalyticsReporter
{
	void SetUserID(int userID);

	void ClearUserID();

	void ReportChangeState(string state);

	void ReportEvent(string category, string name, int value = -1);

	void ReportPurchase(int transactionID, int itemID, string itemName, string itemCategory, int price);

	void ReportException(string message, bool isFatal = true);

	void ReportSessionEnd();
}
