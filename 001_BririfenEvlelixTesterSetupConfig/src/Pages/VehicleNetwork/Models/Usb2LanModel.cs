/*
 * Backs the USB-to-LAN adapter check view with bindable state. CheckConnection moves the work onto
 * a pool thread. There, CheckVehicleNetworkSettings resets the fields, waits up to the configured
 * number of seconds for the testing service, and then copies the adapter addresses, a derived
 * connection state and a localized hint into the properties. Each property raises PropertyChanged
 * only when its value actually changes, so listeners are notified from that background thread.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Threading.Tasks;
using Common.Logging;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service.VehicleNetworkService;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.ExtensionMethods;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Localization;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Properties;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.VehicleNetwork.Models
{
	public class Usb2LanModel : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		public Usb2LanModel(IVehicleNetworkTestingService vehicleNetworkTestingService)
		{
			Logger.Trace("Usb2LanModel");

			// The service is required, so a null argument fails at construction rather than at the
			// first check.
			_vehicleNetworkTestingService = vehicleNetworkTestingService ?? throw new ArgumentNullException(nameof(vehicleNetworkTestingService));
		}

		public string AdapterIpAddress
		{
			get => _adapterIpAddress;
			set
			{
				if (_adapterIpAddress != value)
				{
					_adapterIpAddress = value;
					OnPropertyChanged(nameof(AdapterIpAddress));
				}
			}
		}

		public string AdapterMacAddress
		{
			get => _adapterMacAddress;
			set
			{
				if (_adapterMacAddress != value)
				{
					_adapterMacAddress = value;
					OnPropertyChanged(nameof(AdapterMacAddress));
				}
			}
		}

		public CheckConnectionState ConnectionState
		{
			get => _stateTestResult;
			set
			{
				if (_stateTestResult != value)
				{
					// Entering Unknown or InProgress clears the previous hint, so a new check
					// never shows a stale message. Success, Warning and Failure leave ResultText
					// for the caller to set afterwards.
					if (value == CheckConnectionState.Unknown || value == CheckConnectionState.InProgress)
					{
						ResultText = string.Empty;
					}

					_stateTestResult = value;
					OnPropertyChanged(nameof(ConnectionState));
				}
			}
		}

		public string ResultText
		{
			get => _resultText;
			set
			{
				if (_resultText != value)
				{
					_resultText = value;
					OnPropertyChanged(nameof(ResultText));
				}
			}
		}

		public async Task CheckConnection()
		{
			Logger.Trace("CheckConnection");
			// The whole check, including the blocking wait below, runs on a thread-pool thread so
			// the caller's thread stays free. The returned task completes when the check ends.
			await Task.Run(async () =>
			{
				await CheckVehicleNetworkSettings();
			});
		}

		protected virtual void OnPropertyChanged(string propertyName)
		{
			Logger.Trace(nameof(OnPropertyChanged) + propertyName);

			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		private async Task CheckVehicleNetworkSettings()
		{
			Logger.Trace("CheckConnection");

			//Reset values for new settings check.
			AdapterIpAddress = string.Empty;
			AdapterMacAddress = string.Empty;
			ConnectionState = CheckConnectionState.InProgress;
			var timeout = TimeSpan.FromSeconds(_connectionCheckTimeoutinSeconds);

			var checkConnectionTask = _vehicleNetworkTestingService.CheckVehicleNetworkSettingsAsync();
			// Wait blocks this pool thread for at most the configured seconds. True means the
			// service task finished in time, so the following await returns its result at once.
			if (checkConnectionTask.Wait(timeout))
			{
				var vnTestResult = await checkConnectionTask;
				Logger.Info($"USB2LAN adapter test finished with '{vnTestResult}'.");
				//set adapter values for ui
				AdapterIpAddress = _vehicleNetworkTestingService.IpAddress?.SubstituteExemptAddress() ?? string.Empty;
				AdapterMacAddress = _vehicleNetworkTestingService.MacAddress?.ToFormattedString() ?? string.Empty;

				// ConvertResultToConnectionState may already have set the same state, so this
				// assignment then raises no second event. Example: Usb2LanAdapterNotFoundError
				// gives Warning and the plug-in-adapter hint.
				ConnectionState = ConvertResultToConnectionState(vnTestResult);
				// A result missing from the mapping produces an empty hint.
				ResultText = vehicleNetworkTestingResulTextMapping.TryGetValue(vnTestResult, out var detail) ? detail : string.Empty;
			}
			else
			{
				Logger.Info($"USB2LAN adapter test reached timeout after '{_connectionCheckTimeoutinSeconds}' seconds.");
				AdapterIpAddress = string.Empty;
				AdapterMacAddress = string.Empty;
				// A timeout is reported as Failure, a state the conversion of a service result
				// never produces, together with the RDS connection hint.
				ConnectionState = CheckConnectionState.Failure;

				ResultText = vehicleNetworkTestingResulTextMapping[VehicleNetworkTestingResult.RdsConnectionError];
			}
		}

		private CheckConnectionState ConvertResultToConnectionState(VehicleNetworkTestingResult result)
		{
			Logger.Trace("ConvertResultToConnectionState");

			// Ok maps to Success, every listed error maps to Warning, and any other value maps to
			// Unknown. The Warning and Unknown branches also assign ConnectionState directly, and
			// Unknown clears ResultText through the setter before the caller sets it again.
			switch (result)
			{
				case VehicleNetworkTestingResult.Ok:
					return CheckConnectionState.Success;
				case VehicleNetworkTestingResult.RdsBadRequestError:
				case VehicleNetworkTestingResult.RdsConfigurationError:
				case VehicleNetworkTestingResult.RdsConnectionError:
				case VehicleNetworkTestingResult.RdsNotFoundError:
				case VehicleNetworkTestingResult.UnknownError:
				case VehicleNetworkTestingResult.Usb2LanAdapterNotFoundError:
				case VehicleNetworkTestingResult.Usb2LanAdapterNotInstalledError:
				case VehicleNetworkTestingResult.Usb2LanConfigurationError:
					return ConnectionState = CheckConnectionState.Warning;
				default:
					return ConnectionState = CheckConnectionState.Unknown;
			}
		}

		private readonly IVehicleNetworkTestingService _vehicleNetworkTestingService;
		private string _adapterIpAddress;
		private string _adapterMacAddress;
		private string _resultText;
		private CheckConnectionState _stateTestResult;
		/// <summary>
		/// Read once from application settings when the type is initialized, so all instances share
		/// it.
		/// </summary>
		private static readonly int _connectionCheckTimeoutinSeconds = Settings.Default.VehicleNetworkCheckTimeoutInSeconds;
		/// <summary>
		/// Several results share one hint: RdsBadRequestError and RdsNotFoundError both point to
		/// the version-check text, and both configuration errors point to the vehicle network
		/// connection text.
		/// </summary>
		readonly Dictionary<VehicleNetworkTestingResult, string> vehicleNetworkTestingResulTextMapping =
			new Dictionary<VehicleNetworkTestingResult, string>
			{
				{ VehicleNetworkTestingResult.Ok, Resources.Usb2Lan_Result_Success },
				{ VehicleNetworkTestingResult.RdsBadRequestError, Resources.Usb2Lan_Result_CheckVersion },
				{ VehicleNetworkTestingResult.RdsConfigurationError, Resources.Usb2Lan_Result_CheckVehicleNetworkConnection },
				{ VehicleNetworkTestingResult.RdsConnectionError, Resources.Usb2Lan_Result_CheckRdsConnection },
				{ VehicleNetworkTestingResult.RdsNotFoundError, Resources.Usb2Lan_Result_CheckVersion },
				{ VehicleNetworkTestingResult.UnknownError, Resources.Usb2Lan_Result_NoConnectionError },
				{ VehicleNetworkTestingResult.Usb2LanAdapterNotFoundError, Resources.Usb2Lan_Result_PlugInAdapter },
				{ VehicleNetworkTestingResult.Usb2LanAdapterNotInstalledError, Resources.Usb2Lan_Result_Reboot },
				{ VehicleNetworkTestingResult.Usb2LanConfigurationError, Resources.Usb2Lan_Result_CheckVehicleNetworkConnection }
			};
		private static readonly ILog Logger = LogManager.GetLogger(typeof(Usb2LanModel));
	}
}
