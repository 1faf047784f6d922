/*
 * Exception for core-layer failures that passes a title, message, comment text and error code on
 * to SetupException. The third constructor rewraps an existing SetupException, copying its fields
 * and keeping it as the inner exception.
 */
using System;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Exceptions
{
	public class CoreException : SetupException
	{
		public CoreException(string title, string message, string commentText, ErrorCode errorCode)
			: base(title, message, commentText, errorCode)
		{
		}

		public CoreException(string title, string message, string commentText, ErrorCode errorCode, Exception innerException)
			: base(title, message, commentText, errorCode, innerException)
		{
		}

		public CoreException(SetupException setupException)
			: base(setupException.Title, setupException.Message, setupException.CommentText, setupException.ErrorCode, setupException)
		{
		}
	}
}
