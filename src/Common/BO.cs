namespace Common
{
    /// <summary>
    /// The connection settings that the Connection Configuration dialog edits: the EIS service's
    /// server and port, the token service's server and port, and whether to restart afterwards.
    /// </summary>
    public class BO
    {
        public BO(string server, string port, string stsServer, string stsPort)
        {
            Server = server;
            Port = port;
            StsServer = stsServer;
            StsPort = stsPort;
        }

        public string Server { get; set; }
        public string Port { get; set; }
        public string StsServer { get; set; }
        public string StsPort { get; set; }
        public bool Restart { get; set; }
    }
}
