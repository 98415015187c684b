namespace ixroto
{
    /// <summary>
    /// Plain data holder whose public fields start as null or zero.
    /// </summary>
    public class User
    {
        public string name;
        public string appName;
        public string hostName;
        public int port;
        public string ip;
        public string user;
        public User()
        {
        }
    }
}
