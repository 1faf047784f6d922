/*
 * Reports an invalid retail data storage address on saving the online update page as an
 * InputValidationSetupException, which the setup state machine tells apart by that base type.
 * Everything goes unchanged to the base class.
 */
using System;
using System.Runtime.Serialization;

using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Exceptions;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate.Exceptions
{
  [Serializable()]
  public class OnlineUpdateInputValidationException : InputValidationSetupException
  {
    public OnlineUpdateInputValidationException(string title, string message, string commentText, ErrorCode errorCode)
      : base(title, message, commentText, errorCode)
    {
    }

    protected OnlineUpdateInputValidationException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
  }
}
