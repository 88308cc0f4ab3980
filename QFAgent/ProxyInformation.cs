namespace QFAgent
{
    /// <summary>
    /// The proxy the report is sent through, as the proxy dialog edits it.
    /// </summary>
    public class ProxyInformation
    {
        public ProxyInformation(bool useManualProxy, string serverAddress, int port, string userName, string password)
        {
            UseManualProxy = useManualProxy;
            ServerAddress = serverAddress;
            Port = port;
            UserName = userName;
            Password = password;
        }

        public bool UseManualProxy { get; }
        public string ServerAddress { get; }
        public int Port { get; }
        public string UserName { get; }
        public string Password { get; }
    }
}
