using Common.Logging;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Import
{
    /// <summary>
    /// Results from the internal IGnition (import) actions
    /// </summary>
    public class ImportResults
    {
        #region attributes

        private static readonly ILog Logger = LogManager.GetLogger<ImportResults>();
        #endregion

        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ImportResults"/> class.
        /// </summary>
        public ImportResults()
        {
        }
        #endregion

        #region properties

        /// <summary>
        /// Gets or sets the XD Pad 2 Button status.
        /// </summary>
        /// <value>
        /// The XD Pad 2 Button status.
        /// </value>
        public ImportConfigSubState XdPad2ButtonStatus { get; set; }

        /// <summary>
        /// Gets or sets the Network status.
        /// </summary>
        /// <value>
        /// The Network status.
        /// </value>
        public ImportConfigSubState NetworkStatus { get; set; }

        /// <summary>
        /// Gets or sets the Start key status.
        /// </summary>
        /// <value>
        /// The Start key status.
        /// </value>
        public ImportConfigSubState StartKeyStatus { get; set; }

        /// <summary>
        /// Gets or sets the VCI status.
        /// </summary>
        /// <value>
        /// The VCI status.
        /// </value>
        public ImportConfigSubState VCIStatus { get; set; }

        /// <summary>
        /// Gets or sets the XUS (online update) status.
        /// </summary>
        /// <value>
        /// The XUS status.
        /// </value>
        public ImportConfigSubState XUSStatus { get; set; }

        /// <summary>
        /// Gets or sets the vehicle network status.
        /// </summary>
        /// <value>
        /// The vehicle network status.
        /// </value>
        public ImportConfigSubState VehicleNetworkStatus { get; set; }

        /// <summary>
        /// Gets or sets the follow up page identifier.
        /// After the execution of the actions it finds out which page should be shown and sets it.
        /// </summary>
        /// <value>
        /// The follow up page identifier.
        /// </value>
        public PageId FollowUpPageId { get; set; } = PageId.Connections;
        #endregion

        #region methods

        /// <summary>
        /// Sets all the sub states to <see cref="ImportConfigSubState.Error" />.
        /// This is helpful for finishing the gignition if something went wrong like the fetching of the XDF or button.dat or cabins could not be done.
        /// </summary>
        public void SetAllErrors()
        {
            XdPad2ButtonStatus = ImportConfigSubState.Error;
            NetworkStatus = ImportConfigSubState.Error;
            StartKeyStatus = ImportConfigSubState.Error;
            VCIStatus = ImportConfigSubState.Error;
            XUSStatus = ImportConfigSubState.Error;
            VehicleNetworkStatus = ImportConfigSubState.Error;
        }

        /// <summary>
        /// Sets the follow up page identifier das <see cref="FollowUpPageId" /> property according to the sub states.
        /// </summary>
        public void SetFollowUpPageId()
        {
            if (XdPad2ButtonStatus == ImportConfigSubState.Error || XdPad2ButtonStatus == ImportConfigSubState.Unconfigured)
            {
                FollowUpPageId = PageId.Connections;
            }
            else if (NetworkStatus == ImportConfigSubState.Error || NetworkStatus == ImportConfigSubState.Unconfigured)
            {
                FollowUpPageId = PageId.Network;
            }
            else if (StartKeyStatus == ImportConfigSubState.Error || StartKeyStatus == ImportConfigSubState.Unconfigured)
            {
                FollowUpPageId = PageId.StartKey;
            }
            else if (VCIStatus == ImportConfigSubState.Error || VCIStatus == ImportConfigSubState.Unconfigured)
            {
                FollowUpPageId = PageId.Vci;
            }
            else if (XUSStatus == ImportConfigSubState.Error || XUSStatus == ImportConfigSubState.Unconfigured)
            {
                FollowUpPageId = PageId.OnlineUpdate;
            }
            else if (VehicleNetworkStatus == ImportConfigSubState.Error || VehicleNetworkStatus == ImportConfigSubState.Unconfigured)
            {
                FollowUpPageId = PageId.VehicleNetwork;
            }
            else
            {
                FollowUpPageId = PageId.FinalOverview;
            }
        }

        /// <summary>
        /// Logs the results of the sub states.
        /// </summary>
        public void LogResults()
        {
            Logger.Debug(
                $"{nameof(XdPad2ButtonStatus)}: {XdPad2ButtonStatus}, " +
                $"{nameof(NetworkStatus)}: {NetworkStatus}, " +
                $"{nameof(StartKeyStatus)}: {StartKeyStatus}, " +
                $"{nameof(VCIStatus)}: {VCIStatus}, " +
                $"{nameof(XUSStatus)}: {XUSStatus}, " +
                $"{nameof(VehicleNetworkStatus)}: {VehicleNetworkStatus}, " +
                $"{nameof(FollowUpPageId)}: {FollowUpPageId}");
        }
        #endregion
    }
}
