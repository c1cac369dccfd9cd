// Stand-in for the Xbox One Users plugin's User: a signed-in user's id, unique id and display name.
namespace Users
{
    public class User
    {
        public int Id { get; }

        public string UID { get; }

        public string GameDisplayName { get; }

        internal User(int id, string uid, string gameDisplayName)
        {
            Id = id;
            UID = uid;
            GameDisplayName = gameDisplayName;
        }
    }
}
