/*
 * Holds the host, port and credentials of a proxy server as plain settable properties; nothing
 * here checks or uses them, so any value a caller assigns, including a zero port, is kept as
 * given.
 */
namespace RENLAREL.OblaRo.CSLib
{
    /// <summary>
    /// This class represents proxy server settings for the OblaRo Collaboration extension.
    /// </summary>
    public class COCProxySettings
    {
        /// <summary>
        /// Creates a new proxy configuration. All settings are initially undefined.
        /// </summary>
        public COCProxySettings()
        {
            // Every string starts empty instead of null, so a default instance can be read with
            // Length or string comparisons without null checks.
            Host = "";
            Port = 80; // A port of zero is not allowed, initially set it to HTTP port 80.
            Username = "";
            Password = "";
            Domain = "";
        }

        /// <summary>
        /// Sets or gets the address of the proxy host. 
        /// </summary>
        public string Host { get; set; }

        /// <summary>
        /// Sets or gets the port of the proxy host. 
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        /// Sets or gets the username required for proxy authentication.
        /// </summary>
        public string Username { get; set; }

        /// <summary>
        /// Sets or gets the password required for proxy authentication.
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Sets or gets the domain required for proxy authentication.
        /// </summary>
        public string Domain { get; set; }
    }
}
