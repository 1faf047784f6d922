/*
 * Declares a serializable exception type whose constructors hand every argument unchanged to
 * SetupException, adding no state of its own.
 */
using System;
using System.Runtime.Serialization;

using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Exceptions;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.Core.Exceptions
{
	[Serializable]
	public class StartKeyException : SetupException
	{
		public StartKeyException(string title, string message, string commentText, ErrorCode errorCode) : base(title, message, commentText, errorCode)
		{
			// do nothing
		}

		/// <summary>
		/// Use this overload when wrapping a lower-level failure, so the original exception travels
		/// along as the inner exception.
		/// </summary>
		public StartKeyException(string title, string message, string commentText, ErrorCode errorCode, Exception innerException) : base(title, message, commentText, errorCode, innerException)
		{
			// do nothing
		}

		/// <summary>
		/// Deserialization constructor required alongside [Serializable]; restoring is left
		/// entirely to the base.
		/// </summary>
		protected StartKeyException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			// do nothing
		}

	}
}
