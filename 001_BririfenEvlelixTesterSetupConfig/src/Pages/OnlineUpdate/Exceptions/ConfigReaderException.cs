/*
 * Represents a failure while reading configuration as a SetupException. Title, message, comment
 * text, error code and an optional inner exception all go unchanged to the base class.
 */
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Exceptions;
using System;
using System.Runtime.Serialization;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate.Exceptions
{
  [Serializable()]
  public class ConfigReaderException : SetupException
  {
    #region Constructors

    public ConfigReaderException(string title, string message, string commentText, ErrorCode errorCode)
      : base(title, message, commentText, errorCode)
    {
    }
    
    public ConfigReaderException(string title, string message, string commentText, ErrorCode errorCode,
      Exception innerException)
      : base(title, message, commentText, errorCode, innerException)
    {
    }

    /// <summary>
    /// Deserialization constructor that the Serializable attribute needs; the base class restores
    /// all state.
    /// </summary>
    protected ConfigReaderException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    #endregion
  }
}
