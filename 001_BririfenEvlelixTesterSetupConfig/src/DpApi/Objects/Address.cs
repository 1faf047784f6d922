/*
 * Plain data holder pairing a URL and port with an id and a default flag.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.Objects
{
    public class Address
    {
        public int Id { get; set; }

        public bool IsDefault { get; set; }

        public int Port { get; set; }

        public string Url { get; set; }
    }
}
