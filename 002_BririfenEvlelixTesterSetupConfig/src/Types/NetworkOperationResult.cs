/*
 * Success or failure of a network operation with an error text, serializable by data contract.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Types
{
    [DataContract]
    public class NetworkOperationResult
    {
        #region Constructors

        public NetworkOperationResult()
        {
            HasFaulted = false;
            ErrorMessage = string.Empty;
        }

        /// <summary>
        /// Any message, even null or empty, marks a fault; the VCI and Hottab results instead
        /// decide the fault from whether the text is empty.
        /// </summary>
        public NetworkOperationResult(string errorMessage)
        {
            HasFaulted = true;
            ErrorMessage = errorMessage;
        }

        #endregion Constructors

        #region Properties

        [DataMember]
        public string ErrorMessage { get; private set; }

        [DataMember]
        public bool HasFaulted { get; private set; }

        #endregion Properties
    }
}
