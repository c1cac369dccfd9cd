// Stand-in for Sony.PS4.SavedGame.Messages PluginMessage: the text, type and data size a saved-game callback carries.
namespace Sony.PS4.SavedGame.Messages
{
    public class PluginMessage
    {
        public string Text;
        public MessageType type;
        public int dataSize;
    }
}
