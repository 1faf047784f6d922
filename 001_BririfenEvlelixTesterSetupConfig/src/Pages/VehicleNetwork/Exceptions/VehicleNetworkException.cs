using System;
using System.Runtime.Serialization;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Exceptions;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.ExtensionMethods;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.VehicleNetwork.Exceptions
{
	/// <summary>
	/// Extended the exception class for the specialized VehicleNetwork exception.
	/// </summary>
	[Serializable]
	public class VehicleNetworkException : SetupException
	{
		/// <summary>
		/// The constructor for the VehicleNetworkException class.
		/// </summary>
		/// <remarks>
		/// It use the base class <see cref="SetupException.SetupException(string, string, string, ErrorCode)"/> for the basic implementation.
		/// </remarks>
		public VehicleNetworkException(string title, string message, string commentText, ErrorCode errorCode) : base(title, message, commentText, errorCode)
		{
		}

		/// <summary>
		/// The constructor for the VehicleNetworkException class.
		/// </summary>
		/// <remarks>
		/// It use the base class <see cref="SetupException.SetupException(string, string, string, ErrorCode, Exception)"/> for the basic implementation.
		/// </remarks>
		public VehicleNetworkException(string title, string message, string commentText, ErrorCode errorCode, Exception innerException) 
			: base(title, message, commentText, errorCode, innerException)
		{
		}

		/// <summary>
		/// The constructor for the VehicleNetworkException class.
		/// </summary>
		/// <remarks>
		/// It use the base class <see cref="SetupException.SetupException(SerializationInfo, StreamingContext)"/> for the basic implementation.
		/// </remarks>
		protected VehicleNetworkException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
