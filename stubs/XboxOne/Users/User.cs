// Stand-in for the Xbox One Users plugin's User: a signed-in user's id, unique id and display name.
namespace Users
{
    public class User
    {
        public int Id { get; }

        public string UID { get; }

        public string GameDisplayName { get; }
    }
}
