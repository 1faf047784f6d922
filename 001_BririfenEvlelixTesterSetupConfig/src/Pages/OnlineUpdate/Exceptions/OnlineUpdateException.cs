/*
 * Represents a failure during an online update as a SetupException. Title, message, comment text,
 * error code and an optional inner exception all go unchanged to the base class.
 */
using System;
using System.Runtime.Serialization;

using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Exceptions;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate.Exceptions
{
  [Serializable()]
  public class OnlineUpdateException : SetupException
  {
    #region Constructors

    public OnlineUpdateException(string title, string message, string commentText, ErrorCode errorCode)
      : base(title, message, commentText, errorCode)
    {
    }

    public OnlineUpdateException(string title, string message, string commentText, ErrorCode errorCode,
      Exception innerException)
      : base(title, message, commentText, errorCode, innerException)
    {
    }

    /// <summary>
    /// Deserialization constructor that the Serializable attribute needs; the base class restores
    /// all state.
    /// </summary>
    protected OnlineUpdateException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    #endregion
  }
}
