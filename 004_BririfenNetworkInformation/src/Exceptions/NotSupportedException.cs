using System;
using System.Runtime.Serialization;

namespace Bririfen.NetworkInformation.Exceptions
{
	/// <summary>
	/// The exception that is thrown when an feauture is not supported on the running platform.
	/// </summary>
	[Serializable]
	public class NotSupportedException : NetworkInformationCoreException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="NotSupportedException"/> class with the specified error message.
		/// </summary>
		public NotSupportedException(string message) : base(message)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="NotSupportedException"/> class with the specified error message
		/// and the exception that is the cause of this exception.
		/// </summary>
		public NotSupportedException(string message, Exception innerException) : base(message, innerException)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="NotSupportedException"/> class with serialized data.
		/// </summary>
		protected NotSupportedException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
