namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Types
{
    public class NetworkAdapter
    {
        #region Constants

        public const string DeviceIdString = "DEV_";

        public const string ProductIdString = "PID_";

        public const string RevisionString = "REV_";

        public const char SeparatorElements = '&';

        public const char SeparatorInterface = '\\';

        public const string SubsystemString = "SUBSYS_";

        public const string VendorIdString = "VID_";

        public const string VendorString = "VEN_";

        #endregion

        #region Private members

        private string hardwareId;

        private int priority;

        #endregion

        #region C'tors

        public NetworkAdapter()
        {
            this.HardwareId = string.Empty;
        }

        #endregion

        #region Public properties

        /// <summary>
        ///     Gets a value of the device id eg: Vendor&amp;DevID.
        /// </summary>
        public string DeviceId { get; private set; }

        /// <summary>
        ///     Gets or sets a value of the hardware id
        ///     eg: Setupp_mmnp\Vendor&amp;DevID&amp;SubSys&amp;REV_Rev
        ///     eg: Setupp_mmnp\Vendor&amp;VID_VendorID&amp;PID_ProductID
        /// </summary>
        public string HardwareId
        {
            get
            {
                return this.hardwareId;
            }

            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    this.hardwareId = string.Empty;
                    this.SetAllValuesToEmptyStrings();
                    return;
                }

                this.hardwareId = value;
                this.SetAllValuesFromHid(this.hardwareId);
            }
        }

        /// <summary>
        ///     Gets a value of the interface eg: Setupp_mmnp.
        /// </summary>
        public string Interface { get; private set; }

        /// <summary>
        ///     Gets or sets a value of the priority in a range from 1 as most important to 10 as low important.
        /// </summary>
        public int Priority
        {
            get
            {
                return this.priority;
            }

            set
            {
                if (value > 10)
                {
                    this.priority = 10;
                    return;
                }

                if (value < 1)
                {
                    this.priority = 1;
                    return;
                }

                this.priority = value;
            }
        }

        /// <summary>
        ///     Gets a value which is unique to a particular product id.
        /// </summary>
        public string ProductId { get; private set; }

        /// <summary>
        ///     Gets a value which specifies the revision.
        /// </summary>
        public string Revision { get; private set; }

        /// <summary>
        ///     Gets a value which specifies the sub system.
        /// </summary>
        public string SubSystem { get; private set; }

        /// <summary>
        ///     Gets a value of the vendor.
        /// </summary>
        public string Vendor { get; private set; }

        /// <summary>
        ///     Gets a value which is a unique identifier for the vendor
        ///     pointing to a product family group.
        /// </summary>
        public string VendorId { get; private set; }

        #endregion

        #region Private methods

        /// <summary>
        ///     This method set the values properties
        ///     eg: Setupp_mmnp\Vendor&amp;DevID&amp;SubSys&amp;REV_Rev. It references to
        ///     http://msdn.microsoft.com/en-us/library/windows/hardware/ff551049%28v=vs.85%29.aspx.
        /// </summary>
        /// <param name="hardwareId">
        ///     A value of the hardware identifier of the device
        /// </param>
        private void SetAllValuesFromHid(string hardwareId)
        {
            string[] splittedInterface = hardwareId.Split(NetworkAdapter.SeparatorInterface);
            if (splittedInterface.Length != 2)
            {
                this.SetAllValuesToEmptyStrings();
                return;
            }

            this.Interface = splittedInterface[0];

            // Split the rest by '&'
            string[] deviceData = splittedInterface[1].Split(NetworkAdapter.SeparatorElements);
            foreach (string data in deviceData)
            {
                if (data.StartsWith(VendorString))
                {
                    this.Vendor = data.Substring(VendorString.Length);
                }
                else if (data.StartsWith(DeviceIdString))
                {
                    this.DeviceId = data.Substring(DeviceIdString.Length);
                }
                else if (data.StartsWith(SubsystemString))
                {
                    this.SubSystem = data.Substring(SubsystemString.Length);
                }
                else if (data.StartsWith(RevisionString))
                {
                    this.Revision = data.Substring(RevisionString.Length);
                }
                else if (data.StartsWith(VendorIdString))
                {
                    this.VendorId = data.Substring(VendorIdString.Length);
                }
                else if (data.StartsWith(ProductIdString))
                {
                    this.ProductId = data.Substring(ProductIdString.Length);
                }
            }
        }

        private void SetAllValuesToEmptyStrings()
        {
            this.Interface = string.Empty;
            this.Vendor = string.Empty;
            this.DeviceId = string.Empty;
            this.SubSystem = string.Empty;
            this.Revision = string.Empty;
            this.VendorId = string.Empty;
            this.ProductId = string.Empty;
        }

        #endregion
    }
}
