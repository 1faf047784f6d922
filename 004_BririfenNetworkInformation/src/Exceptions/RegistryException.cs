using System;
using System.Runtime.Serialization;

namespace Bririfen.NetworkInformation.Exceptions
{
	/// <summary>
	/// The exception that is thrown when an access to the registry has failed.
	/// </summary>
	[Serializable]
	public class RegistryException : NetworkInformationCoreException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RegistryException"/> class with the specified error message.
		/// </summary>
		public RegistryException(string message) : base(message)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RegistryException"/> class with the specified error message
		/// and the exception that is the cause of this exception.
		/// </summary>
		public RegistryException(string message, Exception innerException) : base(message, innerException)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RegistryException"/> class with serialized data.
		/// </summary>
		protected RegistryException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
