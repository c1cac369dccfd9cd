// Stand-in for Sony.PS4.SavedGame.Messages MessageType: the kinds of saved-game messages the callers tell apart.
namespace Sony.PS4.SavedGame.Messages
{
    public enum MessageType
    {
        Canceled,
        SaveError,
        NoSpace,
        NotMounted,
        LoadVerifyFailed
    }
}
