using System;
using System.Runtime.Serialization;

namespace Bririfen.NetworkInformation.Exceptions
{
	/// <summary>
	/// The exception that is thrown when an NetworkInformation.Core error has occurred.
	/// </summary>
	[Serializable]
	public class NetworkInformationCoreException : Exception
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="NetworkInformationCoreException"/> class with the specified error message.
		/// </summary>
		public NetworkInformationCoreException(string message) : base(message)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="NetworkInformationCoreException"/> class with the specified error message
		/// and the exception that is the cause of this exception.
		/// </summary>
		public NetworkInformationCoreException(string message, Exception innerException) : base(message, innerException)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="NetworkInformationCoreException"/> class with serialized data.
		/// </summary>
		protected NetworkInformationCoreException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
