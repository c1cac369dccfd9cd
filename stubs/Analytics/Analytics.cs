// Stand-in for the outside analytics service's static client that GoogleAnalyticsReporter reports to: plain, it sends
// nothing anywhere.
public static class Analytics
{
    public static void SetUserID(int userID) { }

    public static void ClearUserID() { }

    public static void changeScreen(string screen) { }

    public static void reportEvent(string category, string name, int value) { }

    public static void reportPurchase(int transactionID, int itemID, string itemName, string itemCategory, int price) { }

    public static void reportException(string message, bool isFatal) { }

    public static void reportSessionEnd() { }
}
