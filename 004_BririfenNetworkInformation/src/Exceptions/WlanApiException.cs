using System;
using System.Runtime.Serialization;

namespace Bririfen.NetworkInformation.Exceptions
{
	/// <summary>
	/// The exception that is thrown when an WlanApi error has occurred.
	/// </summary>
	[Serializable]
	public class WlanApiException : NetworkInformationCoreException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="WlanApiException"/> class with the specified error message.
		/// </summary>
		public WlanApiException(string message) : base(message)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="WlanApiException"/> class with the specified error message
		/// and the exception that is the cause of this exception.
		/// </summary>
		public WlanApiException(string message, Exception innerException) : base(message, innerException)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="WlanApiException"/> class with serialized data.
		/// </summary>
		protected WlanApiException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
