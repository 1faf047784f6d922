/*
 * Exit codes for devcon runs, marked for data-contract serialization; the two negative members are
 * separate from the non-negative codes 0 to 3.
 */
using System.Runtime.Serialization;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Types
{
    /// <summary>
    ///     See: https://learn.microsoft.com/en-us/windows-hardware/drivers/devtest/devcon-exit-codes
    /// </summary>
    [DataContract]
    public enum DevconExitCode
    {
        [EnumMember]
        FileNotFound = -2,
        [EnumMember]
        ExceptionOccurred = -1,
        [EnumMember]
        Success = 0,
        [EnumMember]
        RequiresReboot = 1,
        [EnumMember]
        Failure = 2,
        [EnumMember]
        SyntaxError = 3
    }
}
