// Stand-in for Sony.PS4.Dialog.Messages PluginMessage: the message a dialog result comes with.
namespace Sony.PS4.Dialog.Messages
{
    public class PluginMessage
    {
    }
}
