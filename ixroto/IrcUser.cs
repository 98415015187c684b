/*
 * Holds a user's client id, name, application, host and port.
 */
using System;

namespace ixroto
{
    public class IrcUser
    {
        public String clientId;
        public String name;
        public String appName;
        public String hostName;
        public int port;
    }
}
