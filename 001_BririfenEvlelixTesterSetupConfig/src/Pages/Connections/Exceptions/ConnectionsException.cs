/*
 * Carries the title, message, comment text and error code of a connections page failure, such as a
 * missing or invalid function button mapping file or hottab INI file, to callers that show it.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Connections.Exceptions;

using System;
using System.Runtime.Serialization;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Exceptions;

[Serializable]
public class ConnectionsException : SetupException
{
    public ConnectionsException(string title, string message, string commentText, ErrorCode errorCode)
        : base(title, message, commentText, errorCode)
    {
    }

    public ConnectionsException(string title, string message, string commentText, ErrorCode errorCode, Exception innerException)
        : base(title, message, commentText, errorCode, innerException)
    {
    }

    protected ConnectionsException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
