/*
 * An address entry with flags marking it as an alternative and as the selected one.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi.Objects
{
    public class CustomAddress : Address
    {
        #region Properties

        public bool IsAlternative { get; set; }

        public bool IsSelected { get; set; }

        #endregion
    }
}
