using System;
using System.Runtime.Serialization;

namespace Bririfen.NetworkInformation.Exceptions
{
	/// <summary>
	/// The exception that is thrown when an SetupApi error has occurred.
	/// </summary>
	[Serializable]
	public class SetupApiException : NetworkInformationCoreException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SetupApiException"/> class with the specified error message.
		/// </summary>
		public SetupApiException(string message) : base(message)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SetupApiException"/> class with the specified error message
		/// and the exception that is the cause of this exception.
		/// </summary>
		public SetupApiException(string message, Exception innerException) : base(message, innerException)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SetupApiException"/> class with serialized data.
		/// </summary>
		protected SetupApiException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
