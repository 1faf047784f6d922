/*
 * Reports a local update server (light mode) that cannot be reached on saving the online update
 * page as a MajorSetupException, which the setup state machine tells apart by that base type.
 * Everything goes unchanged to the base class.
 */
using System;
using System.Runtime.Serialization;

using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Exceptions;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate.Exceptions
{
  [Serializable()]
  public class MajorOnlineUpdateException : MajorSetupException
  {
    public MajorOnlineUpdateException(string title, string message, string commentText, ErrorCode errorCode)
      : base(title, message, commentText, errorCode)
    {
    }

    protected MajorOnlineUpdateException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
  }
}
