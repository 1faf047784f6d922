/*
 * Reads the Windows registry under HKEY_LOCAL_MACHINE to enrich and filter a caller-supplied list
 * of NetworkInterface objects, and to report the airplane-mode radio state.
 * SetNetworkInterfaceProperties fills each interface's Wi-Fi flag, NetConfigInstanceId, fallback
 * description and connection name. FilterOnlyTcpIpNetworkDevices compares NetConfigInstanceId
 * against the TCP/IP Linkage Bind list. Within this class only SetNetworkInterfaceProperties
 * assigns that id, so it must have run on the list first. GetIsAirplaneModeOn checks the OS
 * version before reading anything. Lookups go through OpenRegistryKey and GetRegistryValue, which
 * match key and value names case-insensitively, and the listed registry failures are rethrown as
 * RegistryException.
 */
using Common.Logging;
using Bririfen.NetworkInformation.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Win32;

namespace Bririfen.NetworkInformation.Helpers
{
	internal static class NetworkInterfacesRegistryHelper
	{
		private const string AdapterModelValueName = "AdapterModel";
		private const string AirplaneModeStatePath = @"SYSTEM\CurrentControlSet\Control\RadioManagement\SystemRadioState";
		private const string BindValueName = "Bind";
		private const string ConnectionKeyName = "Connection";
		private const string ControlClassesPath = @"SYSTEM\CurrentControlSet\Control\Class";
		private const string CurrentMajorVersionKeyName = "CurrentMajorVersionNumber";
		private const string CurrentMinorVersionKeyName = "CurrentMinorVersionNumber";
		private const string CurrentVersionKeyName = "CurrentVersion";
		private const string DevicesPrefix = @"\Device\";
		private const string DriverDescriptionValueName = "DriverDesc";
		private const string InterfaceConnectionPath = @"System\CurrentControlSet\Control\Network\{4D36E972-E325-11CE-BFC1-08002BE10318}";
		private const string InterfaceTypeValueName = "*IfType";
		private const string NameValueName = "Name";
		private const string NetConfigInstanceIdValueName = "NetCfgInstanceId";
		private const string OsVersionPath = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion";
		private const string TcpipLinkagePath = @"SYSTEM\CurrentControlSet\Services\Tcpip\Linkage";
		/// <summary>
		/// The *IfType value must equal this exactly for IsWifi to be set; any other type, or one
		/// that cannot be converted, leaves IsWifi false.
		/// </summary>
		private const uint InterfaceTypeIeee80211 = 71;
		/// <summary>
		/// Read together with the minor version: 6.1 throws in CheckOsVersionForAirplaneMode, while
		/// 6.2, 6.3 and 10.0 pass.
		/// </summary>
		private const int MinimumAirplaneModeMajorVersion = 6;
		private const int MinimumAirplaneModeMinorVersion = 2;
		private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		private static readonly string ValueNameStandard = string.Empty;

		/// <summary>
		/// Removes, in place, every interface whose NetConfigInstanceId is not named by some entry
		/// of the Bind multi-string, where an entry must be '\Device\' followed by the id. A Bind
		/// value that is not a string array reaches Any as null, and the resulting
		/// ArgumentNullException is wrapped in RegistryException.
		/// </summary>
		public static void FilterOnlyTcpIpNetworkDevices(List<NetworkInterface> networkInterfaceList)
		{
			try
			{
				NetworkInterface tempInterface;
				// On a 64-bit OS the 64-bit view is opened explicitly, so a 32-bit process reads
				// the native keys rather than the redirected ones.
				var registryViewToUse =
					Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32;
				string[] tcpipLinkageValueBind;
				using (var localMachineKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, registryViewToUse))
				using (var keyLinkage = OpenRegistryKey(localMachineKey, TcpipLinkagePath, false))
				{
					tcpipLinkageValueBind = keyLinkage.GetRegistryValue(BindValueName) as string[];
				}

				// Walks backwards so that removing an item never shifts an index that is still to
				// be visited.
				for (var i = networkInterfaceList.Count - 1; i >= 0; i--)
				{
					tempInterface = networkInterfaceList[i];
					if (tcpipLinkageValueBind.Any(device => CompareDeviceAndNetConfigInstanceIds(device, tempInterface.NetConfigInstanceId)))
					{
						continue;
					}
					networkInterfaceList.Remove(tempInterface);
				}
			}
			catch (Exception exception) when (exception is ObjectDisposedException
											  || exception is System.UnauthorizedAccessException
											  || exception is ArgumentNullException
											  || exception is System.Security.SecurityException)
			{
				// Only the four filtered exception types are wrapped; any other exception
				// propagates unchanged.
				throw new RegistryException("Failed filtering the list of NetworkIntefaces.", exception);
			}
		}

		/// <summary>
		/// Converts the radio state with Convert.ToBoolean, so a DWORD of 1 (or any nonzero value)
		/// yields true and 0 yields false. A missing key or value is logged as a warning and
		/// returned as false rather than thrown. Versions below 6.2 throw NotSupportedException
		/// before the registry is read.
		/// </summary>
		public static bool GetIsAirplaneModeOn()
		{
			CheckOsVersionForAirplaneMode();
			var isAirplaneModeOn = false;
			try
			{
				object radioStateValue;
				// Unlike the other methods, this opens through Registry.LocalMachine in the
				// process's default view. A missing key gives null, and the null-conditional then
				// leaves radioStateValue null.
				using (var airplaneModeStateKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(AirplaneModeStatePath, false))
				{
					radioStateValue = airplaneModeStateKey?.GetValue(ValueNameStandard);
				}

				if (radioStateValue != null)
				{
					isAirplaneModeOn = Convert.ToBoolean(radioStateValue);
				}
				else
				{
					Logger.Warn(m => m("Cannot open registry key '{0}' with value '{1}'.", AirplaneModeStatePath, ValueNameStandard));
				}
			}
			catch (Exception exception) when (exception is ArgumentNullException 
											  || exception is ObjectDisposedException 
											  || exception is System.IO.IOException 
											  || exception is System.UnauthorizedAccessException 
											  || exception is System.Security.SecurityException)
			{
				// This filter also catches IOException, which the filters in the other methods do
				// not.
				Logger.Error(m => m("Cannot open registry key '{0}' with value '{1}'.", AirplaneModeStatePath, ValueNameStandard), exception);
				throw new RegistryException("Failed getting the 'IsAirPlaneModeOn' value from the Windows Registry", exception);
			}
			return isAirplaneModeOn;
		}

		/// <summary>
		/// For each interface, opens its DriverKey under Control\Class and sets IsWifi and
		/// NetConfigInstanceId. It replaces Description only when it equals
		/// SetupApiManagement.NotAvailableString. It then reads the connection Name from the
		/// Network class key under the interface's NetConfigInstanceId. Interfaces are updated in
		/// place; none are added or removed.
		/// </summary>
		public static void SetNetworkInterfaceProperties(List<NetworkInterface> networkInterfaceList)
		{
			try
			{
				var registryViewToUse = Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32;
				using (var keyNetworkAdapters = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, registryViewToUse))
				using (var keyControlClasses = OpenRegistryKey(keyNetworkAdapters, ControlClassesPath, false))
				foreach (var tempInterface in networkInterfaceList)
				{
					using (var tempKey = OpenRegistryKey(keyControlClasses, tempInterface.DriverKey, false))
					{
						// A missing driver key skips the whole interface, including the
						// connection-name lookup below, because continue applies to the enclosing
						// foreach.
						if (tempKey == null)
						{
							continue;
						}

						var valueNames = tempKey.GetValueNames();
						var interfaceType = 0U;
						try
						{
							// A value that cannot be converted is logged and leaves interfaceType
							// at 0, so IsWifi ends up false.
							interfaceType = Convert.ToUInt32(tempKey.GetRegistryValue(valueNames, InterfaceTypeValueName));
						}
						catch (Exception exception) when (exception is FormatException || exception is InvalidCastException || exception is OverflowException)
						{
							Logger.Warn(m => m("Unable to read the network interface's type '{0}\\{1}'.", tempKey, InterfaceTypeValueName), exception);
						}

						tempInterface.IsWifi = interfaceType == InterfaceTypeIeee80211;

						// The as-cast yields null for a value that is not a string. Both the
						// connection path below and FilterOnlyTcpIpNetworkDevices depend on this
						// id.
						tempInterface.NetConfigInstanceId = tempKey.GetRegistryValue(valueNames, NetConfigInstanceIdValueName) as string;

						// AdapterModel is preferred over DriverDesc; if neither name exists, the
						// placeholder description stays.
						if (string.Equals(tempInterface.Description, Native.SetupApiManagement.NotAvailableString, StringComparison.Ordinal))
						{
							if (valueNames.ContainsValue(AdapterModelValueName))
							{
								tempInterface.Description = tempKey.GetRegistryValue(valueNames, AdapterModelValueName) as string;
							}
							else if (valueNames.ContainsValue(DriverDescriptionValueName))
							{
								tempInterface.Description = tempKey.GetRegistryValue(valueNames, DriverDescriptionValueName) as string;
							}
						}
					}

					// For an id {X}, the path is the Network class key, then {X}\Connection\;
					// OpenRegistryKey drops the empty segment left by the trailing backslash.
					var keyPath = InterfaceConnectionPath + @"\" + tempInterface.NetConfigInstanceId + @"\" + ConnectionKeyName + @"\";
					using (var tempKeyConnection = OpenRegistryKey(keyNetworkAdapters, keyPath, false))
					{
						if (tempKeyConnection != null)
						{
							tempInterface.Name = tempKeyConnection.GetRegistryValue(NameValueName) as string;
						}
					}
				}
			}
			catch (Exception exception) when (exception is ObjectDisposedException
											  || exception is System.UnauthorizedAccessException
											  || exception is ArgumentNullException
											  || exception is System.Security.SecurityException)
			{
				throw new RegistryException("Failed setting more properties of the network interfaces list.", exception);
			}
		}

		/// <summary>
		/// Reads the OS version from Windows NT\CurrentVersion and throws
		/// Exceptions.NotSupportedException below 6.2. That exception, and the RegistryException
		/// thrown by GetCurrentOsVersionInformation, are not in the catch filter, so they leave
		/// unwrapped.
		/// </summary>
		private static void CheckOsVersionForAirplaneMode()
		{
			try
			{
				var registryViewToUse = Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32;
				int intCurrentMajorVersion;
				int intCurrentMinorVersion;
				using (var localMachineKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, registryViewToUse))
				using (var keyCurrentVersion = OpenRegistryKey(localMachineKey, OsVersionPath, false))
				{
					var valueNamesCurrentVersion = keyCurrentVersion.GetValueNames();
					GetCurrentOsVersionInformation(keyCurrentVersion, valueNamesCurrentVersion, out intCurrentMajorVersion, out intCurrentMinorVersion);
				}

				// Major 6 with minor 1 fails the second test and throws. Version 6.2 passes, and
				// any higher major version such as 10 skips the minor check entirely.
				if (intCurrentMajorVersion < MinimumAirplaneModeMajorVersion || (intCurrentMajorVersion == MinimumAirplaneModeMajorVersion && intCurrentMinorVersion < MinimumAirplaneModeMinorVersion))
				{
					throw new Exceptions.NotSupportedException(string.Format("Airplane is not supported on Windows NT {0}.{1}", intCurrentMajorVersion, intCurrentMinorVersion));
				}
			}
			catch (Exception exception) when (exception is ObjectDisposedException
											  || exception is System.UnauthorizedAccessException
											  || exception is ArgumentNullException
											  || exception is System.Security.SecurityException)
			{
				throw new RegistryException("Failed reading current OS version from the Windows Registry.", exception);
			}
		}

		/// <summary>
		/// True only when deviceId starts with \Device\ (a culture-sensitive StartsWith) and the
		/// remainder equals the id ignoring case. For example, '\Device\{ab}' matches '{AB}', but a
		/// bare '{ab}' or a null id does not.
		/// </summary>
		internal static bool CompareDeviceAndNetConfigInstanceIds(string deviceId, string netConfigInstanceId)
		{
			return !string.IsNullOrWhiteSpace(deviceId)
				   && deviceId.StartsWith(DevicesPrefix)
				   && string.Equals(deviceId.Substring(DevicesPrefix.Length), netConfigInstanceId, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// True when some name in the array equals valueName ignoring case.
		/// </summary>
		private static bool ContainsValue(this string[] availableNames, string valueName)
		{
			return !string.IsNullOrEmpty(availableNames.GetMostSimilar(valueName));
		}

		/// <summary>
		/// Gets the CurrentMajorVersionNumber and CurrentMinorVersionNumber from the registry.
		/// If the CurrentMajorVersionNumber and the CurrentMinorVersionNumber are not available
		/// CurrentVersion is used instead.
		/// </summary>
		private static void GetCurrentOsVersionInformation(RegistryKey currentVersionKey, string[] valueNames, out int majorVersion, out int minorVersion)
		{
			// Prefers the DWORD values CurrentMajorVersionNumber and CurrentMinorVersionNumber,
			// cast straight to int. Without both, CurrentVersion such as '6.1' is split on dots,
			// giving major 6 and minor 1.
			if (ContainsValue(valueNames, CurrentMajorVersionKeyName) && ContainsValue(valueNames, CurrentMinorVersionKeyName))
			{
				majorVersion = (int)GetRegistryValue(currentVersionKey, valueNames, CurrentMajorVersionKeyName);
				minorVersion = (int)GetRegistryValue(currentVersionKey, valueNames, CurrentMinorVersionKeyName);
			}
			else
			{
				var currentVersion = GetRegistryValue(currentVersionKey, valueNames, CurrentVersionKeyName) as string;
				if (string.IsNullOrEmpty(currentVersion))
				{
					throw new RegistryException("Failed reading current OS version from the Windows Registry.");
				}

				var versionParts = currentVersion.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
				// A part that is not an integer throws RegistryException, which the caller's catch
				// filter does not intercept.
				if (!int.TryParse(versionParts[0], out majorVersion) || !int.TryParse(versionParts[1], out minorVersion))
				{
					throw new RegistryException("Failed reading current OS version from the Windows Registry.");
				}
			}
		}

		/// <summary>
		/// Returns the first name equal to requestedString ignoring case, or null when none
		/// matches; no approximate matching is done.
		/// </summary>
		private static string GetMostSimilar(this string[] stringArray, string requestedString)
		{
			return stringArray.FirstOrDefault(name => string.Equals(name, requestedString, StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>
		/// Fetches the value names itself; callers reading several values from one key pass the
		/// array once to the other overload instead.
		/// </summary>
		private static object GetRegistryValue(this RegistryKey key, string valueName)
		{
			var availableNames = key.GetValueNames();
			return GetRegistryValue(key, availableNames, valueName);
		}

		/// <summary>
		/// Maps valueName to its stored spelling before calling GetValue, so a request for 'bind'
		/// finds a value stored as 'Bind'.
		/// </summary>
		private static object GetRegistryValue(this RegistryKey key, string[] availableNames, string valueName)
		{
			var realValueName = GetMostSimilar(availableNames, valueName);
			return key.GetValue(realValueName);
		}

		/// <summary>
		/// Opens subkeyPath below key one segment at a time, matching each segment
		/// case-insensitively against the existing subkeys. Intermediate keys are disposed as the
		/// walk advances, but the caller's key never is; the caller owns and must dispose the
		/// returned key. Returns null for a path with no segments, or, when not writable, for the
		/// first missing segment. When writable, a missing segment is created and then opened.
		/// </summary>
		private static RegistryKey OpenRegistryKey(RegistryKey key, string subkeyPath, bool writable)
		{
			var tempKey = key;
			var keyParts = subkeyPath.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
			if (!keyParts.Any())
			{
				Logger.Error(m => m("Unable to parse Registry SubKeyPath '{0}'.", subkeyPath));
				return null;
			}

			foreach (var keyPart in keyParts)
			{
				// GetSubKeyNames is enumerated once per segment, so a deep path costs one
				// enumeration per level.
				if (tempKey.GetSubKeyNames().Contains(keyPart, StringComparer.OrdinalIgnoreCase))
				{
					tempKey = ReplaceKey(key, tempKey, tempKey.OpenSubKey(keyPart, writable));
				}
				else if (writable)
				{
					Logger.Warn(m => m("Unable to open subkey '{0}' in '{1}', will try to create it.", keyPart, tempKey.Name));
					// The handle returned by CreateSubKey is closed at once and the key is
					// reopened with OpenSubKey, so the next iteration starts from a fresh handle.
					tempKey.CreateSubKey(keyPart)?.Dispose();
					tempKey = ReplaceKey(key, tempKey, tempKey.OpenSubKey(keyPart, writable));
				}
				else
				{
					Logger.Error(m => m("Unable to open subkey '{0}' in '{1}'.", keyPart, tempKey.Name));
					// Disposes the current intermediate key, unless it is still the caller's key,
					// and returns null.
					return ReplaceKey(key, tempKey, null);
				}
			}

			return tempKey;
		}

		/// <summary>
		/// Disposes currentKey unless it is originalKey, then returns nextKey. This lets
		/// OpenRegistryKey step down a path without leaking intermediate handles or closing the
		/// caller's handle.
		/// </summary>
		private static RegistryKey ReplaceKey(RegistryKey originalKey, RegistryKey currentKey, RegistryKey nextKey)
		{
			if (currentKey != originalKey)
			{
				currentKey.Dispose();
			}

			return nextKey;
		}
	}
}
