/*
 * Carries the title, message, comment text and error code of a VCI page failure, such as refusing
 * to skip an unpaired VCI, to callers that handle SetupException.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Vci.Exceptions;

using System;
using System.Runtime.Serialization;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Exceptions;

[Serializable]
public class VciException : SetupException
{
    /// <summary>
    /// Used by VciViewModel.TryToSkip with an empty comment text.
    /// </summary>
    public VciException(string title, string message, string commentText, ErrorCode errorCode)
        : base(title, message, commentText, errorCode)
    {
    }

    public VciException(string title, string message, string commentText, ErrorCode errorCode, Exception innerException)
        : base(title, message, commentText, errorCode, innerException)
    {
    }

    /// <summary>
    /// Lets the runtime serialization machinery rebuild the exception through the base class.
    /// </summary>
    protected VciException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
