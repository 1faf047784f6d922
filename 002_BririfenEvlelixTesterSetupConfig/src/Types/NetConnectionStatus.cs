/*
 * Network connection states with explicit numbers 0 to 12 and 100, so numeric status values map
 * onto named members; IsConnectedState treats a subset of them as connected.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Types
{
    using System.Runtime.Serialization;

    [DataContract]
    public enum NetConnectionStatus
    {
        [EnumMember]
        Disconnected = 0,

        [EnumMember]
        Connecting = 1,

        [EnumMember]
        Connected = 2,

        [EnumMember]
        Disconnecting = 3,

        [EnumMember]
        HardwareNotPresent = 4,

        [EnumMember]
        HardwareDisabled = 5,

        [EnumMember]
        HardwareMalfunction = 6,

        [EnumMember]
        MediaDisconnected = 7,

        [EnumMember]
        Authenticating = 8,

        [EnumMember]
        AuthenticationSucceeded = 9,

        [EnumMember]
        AuthenticationFailed = 10,

        [EnumMember]
        InvalidAddress = 11,

        [EnumMember]
        CredentialsRequired = 12,

        /// <summary>
        /// A number with no member, such as 13, still casts to this enum with its raw value; it
        /// does not become Other.
        /// </summary>
        [EnumMember]
        Other = 100
    }
}
