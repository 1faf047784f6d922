/*
 * Holds a proxy's address, port and credentials, with a ToString for log output.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.Objects
{
    public class Proxy
    {
        #region Properties

        public string Address { get; set; }
        public string Password { get; set; }
        public int Port { get; set; }
        public string UserName { get; set; }

        #endregion

        #region Methods

        public override string ToString()
        {
            if (string.IsNullOrEmpty(Address))
            {
                return "Proxy: disabled";
            }

            // An empty Address reads as disabled. The output never includes the password, only
            // whether both user name and password are set.
            bool hasCredentials = !string.IsNullOrEmpty(UserName) && !string.IsNullOrEmpty(Password);

            return $"Proxy; Address: '{Address}', Port: '{Port}', has credentials: '{hasCredentials}'";
        }

        #endregion
    }
}
