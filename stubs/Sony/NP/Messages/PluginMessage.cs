// Stand-in for Sony.NP.Messages PluginMessage: the text an NP callback carries.
namespace Sony.NP.Messages
{
    public class PluginMessage
    {
        public string Text;
    }
}
