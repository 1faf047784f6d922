// Stand-in for the Diagnosis Platform's application server types (a host, not rebuilt): plain
// settable data.
using System.Linq;

namespace Evlelix.DiagnosisPlatform.ApplicationServer
{
    public class Configuration
    {
        public Dto.CustomAddress[] Adresses { get; set; }

        public bool AllowRedirect { get; set; }

        public int Id { get; set; }

        public string Name { get; set; }

        /// <summary>Gets the id following the highest id of the addresses (1 when there is none).</summary>
        public int GetNextFreeCustomAddressId() => (this.Adresses ?? new Dto.CustomAddress[0]).Where(a => a != null).Select(a => a.Id).DefaultIfEmpty(0).Max() + 1;
    }
}

namespace Evlelix.DiagnosisPlatform.ApplicationServer.Dto
{
    public class CustomAddress
    {
        public int Id { get; set; }

        public bool IsAlternative { get; set; }

        public bool IsDefault { get; set; }

        public bool IsSelected { get; set; }

        public int Port { get; set; }

        public string Url { get; set; }
    }
}
