using Bririfen.NetworkInformation.Exceptions;
using Bririfen.NetworkInformation.Native.Enums;
using Bririfen.NetworkInformation.Native.Structs;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using Common.Logging;

namespace Bririfen.NetworkInformation.Native
{
    /// <summary>
    /// Class implementing the public management methods for the Windows SetupApi services.
    /// </summary>
    internal static class SetupApiManagement
    {
        //- Public fields

        public const string NotAvailableString = "N/A";


        //- Private fields

        private const string GUID_DEVINTERFACE_NETWORK = "CAC88484-7515-4C03-82E6-71A87ABAC361";
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        //- Private methods

        /// <summary>
        /// Checks the device status and enumeration.
        /// </summary>
        private static void CheckDeviceStatusAndAdd(this Dictionary<uint, DeviceInfoData> deviceInfoDataDictionary,
                                                    DeviceInfoData deviceInfoData, uint iMemberIndex, IntPtr hDeviceInfoSet)
        {
            ConfigManagerReturnCode result = ConfigManagerMethods.GetDevNodeStatus(out DeviceInstanceStatus status,
                                                                                   out ConfigManagerProblemCode problemCode,
                                                                                   deviceInfoData.DevInst, 0);
            StringBuilder sbFlags = new StringBuilder();
            foreach (DeviceInstanceStatus deviceInstanceStatus in Enum.GetValues(typeof(DeviceInstanceStatus)))
            {
                if ((status & deviceInstanceStatus) == deviceInstanceStatus)
                {
                    if (sbFlags.Length > 0)
                    {
                        sbFlags.Append(", ");
                    }

                    sbFlags.Append($"{deviceInstanceStatus} (0x{(uint)deviceInstanceStatus:x})");
                }
            }

            string sDeviceName = GetDeviceRegistryProperty(hDeviceInfoSet, deviceInfoData, DevicePropertyCode.FriendlyName, true);

            Logger.Debug($"");
            Logger.Debug($"Device #{iMemberIndex}");
            Logger.Debug($"name:        {sDeviceName}");
            Logger.Debug($"result:      {result} (0x{(uint)result:x})");
            Logger.Debug($"problemCode: {problemCode} (0x{(uint)problemCode:x})");
            Logger.Debug($"flags:       {sbFlags}");

            bool statusIsValid = problemCode == ConfigManagerProblemCode.NoProblem || problemCode == ConfigManagerProblemCode.Disabled;

            bool addDevice = status != 0 && !status.HasFlag(DeviceInstanceStatus.NotShownInDeviceManager);

            if (((result == ConfigManagerReturnCode.Success) & statusIsValid & addDevice))
            {
                deviceInfoDataDictionary.Add(iMemberIndex, deviceInfoData);
            }
            else
            {
                Logger.Debug($"Device #{iMemberIndex} will not be listed due to the previous return code values.");
            }
        }

        /// <summary>
        /// Returns a device property string value from a specified device's property code.
        /// </summary>
        private static string GetDeviceRegistryProperty(IntPtr hDeviceInfoSet, DeviceInfoData deviceInfoData, DevicePropertyCode code, bool isOnlyUseFirstEntry = false)
        {
            string returnStr;
            // sbStringBuilder will be populated with the results.
            StringBuilder sbStringBuilder = new StringBuilder();

            // Pass the device information set handle and addres of the SP_DEVINFO_DATA for the device. But because the desired property 
            // registry type is unknown then we will just pass an empty buffer of size 0 (zero), so the SetupApiMethods.SetupDiGetDeviceRegistryProperty 
            // will return an insufficient buffer error, together with the registry data type value and the required size
            // to find the desired data.
            IntPtr IntPBuffer = IntPtr.Zero;
            byte[] byteBuffer;
            uint propertyBufferSize = 0;
            RegistryValueType propertyRegDataType;

            if (SetupApiMethods.SetupDiGetDeviceRegistryProperty(hDeviceInfoSet, ref deviceInfoData, (uint)code, out propertyRegDataType, IntPBuffer, propertyBufferSize, out uint requiredSize) == false)
            {
                SystemErrorCode errorCode = (SystemErrorCode)Marshal.GetLastWin32Error();
                if (errorCode == SystemErrorCode.ErrorInsufficientBuffer)
                {
                    // propertyBufferSize is still 0; only requiredSize was needed.
                    propertyBufferSize = requiredSize;
                    if (propertyRegDataType == RegistryValueType.MultiString)
                    {
                        char[] charBuffer = new char[propertyBufferSize];

                        returnStr = GetDeviceRegistryPropertyMultiString(SetupApiMethods.SetupDiGetDeviceRegistryProperty(hDeviceInfoSet, ref deviceInfoData, (uint)code, out propertyRegDataType, charBuffer, propertyBufferSize, out requiredSize), code, charBuffer, isOnlyUseFirstEntry);
                    }
                    else if (propertyRegDataType == RegistryValueType.String)
                    {
                        // Returns a registry property as a string value, a string with size of the character.
                        sbStringBuilder = new StringBuilder((int)propertyBufferSize);

                        returnStr = GetDeviceRegistryPropertyString(SetupApiMethods.SetupDiGetDeviceRegistryProperty(hDeviceInfoSet, ref deviceInfoData, (uint)code, out propertyRegDataType, sbStringBuilder, propertyBufferSize, out requiredSize), code, sbStringBuilder);
                    }
                    else if (propertyRegDataType == RegistryValueType.DoubleWord)
                    {
                        // Allocates in an unmanaged memory the type byte array and initializes the IntPBuffer.
                        IntPBuffer = Marshal.AllocHGlobal((int)propertyBufferSize);

                        try
                        {
                            returnStr = GetDeviceRegistryPropertyDoubleWord(SetupApiMethods.SetupDiGetDeviceRegistryProperty(hDeviceInfoSet, ref deviceInfoData, (uint)code, out propertyRegDataType, IntPBuffer, propertyBufferSize, out requiredSize), code, IntPBuffer);
                        }
                        finally
                        {
                            Marshal.FreeHGlobal(IntPBuffer);
                        }
                    }
                    else
                    {
                        // Returns a value as a byte array.  Default call in case of unknown registry value property.
                        // Creates basically an empty byte array to pass in to the SetupApiMethods.SetupDiGetDeviceRegistryProperty method.
                        byteBuffer = new byte[propertyBufferSize];

                        returnStr = GetDeviceRegistryPropertyBinary(SetupApiMethods.SetupDiGetDeviceRegistryProperty(hDeviceInfoSet, ref deviceInfoData, (uint)code, out propertyRegDataType, byteBuffer, propertyBufferSize, out requiredSize), code, byteBuffer, propertyRegDataType);
                    }
                }
                else
                {
                    errorCode = (SystemErrorCode)Marshal.GetLastWin32Error();
                    Logger.Warn($"Unexpected error getting {code} ({(uint)code}) value: {errorCode} ({(uint)errorCode}). Returning {NotAvailableString}");

                    returnStr = NotAvailableString;
                }
            }
            else
            {
                returnStr = sbStringBuilder.ToString();
            }

            return returnStr;
        }

        /// <summary>
        /// Get a device's registry property.
        /// The result will be formatted based on if it is a Registry Binary type or another type.
        /// </summary>
        /// <param name="isSuccess">Status of the previous API result.</param>
        /// <param name="code">Code of the registry property.</param>
        /// <param name="propertyBuffer">An allocated byte array buffer to hold the data.</param>
        /// <param name="propertyRegDataType">Type of registry property requested.</param>
        /// <returns>Formatted string of registry property.</returns>
        private static string GetDeviceRegistryPropertyBinary(bool isSuccess, DevicePropertyCode code, byte[] propertyBuffer, RegistryValueType propertyRegDataType)
        {
            string returnStr;

            if (isSuccess == false)
            {
                SystemErrorCode errorCode = (SystemErrorCode)Marshal.GetLastWin32Error();
                string sDataType = propertyRegDataType == RegistryValueType.Binary ? "'REG_BINARY' " : string.Empty;
                Logger.Warn($"Error getting {sDataType}{code} ({(uint)code}) value: {errorCode} ({(uint)errorCode}). Returning {NotAvailableString}");

                returnStr = NotAvailableString;
            }
            else
            {
                // SUCCESS: Allocate data buffer to hold the results and convert to a formatted string.
                StringBuilder sbStringBuilder = new StringBuilder();
                foreach (byte b in propertyBuffer)
                {
                    sbStringBuilder.Append(b.ToString("x2"));
                }

                returnStr = sbStringBuilder.ToString();
            }

            return returnStr;
        }

        /// <summary>
        /// Formats the last operation result to a string if it is of <see cref="RegistryValueType.DoubleWord"/> type.
        /// </summary>
        /// <param name="isSuccess">Status of the previous API result.</param>
        /// <param name="code">The queried <see cref="DevicePropertyCode"/>.</param>
        /// <param name="returnBuffer">The allocated pointer that contains the result of the last operation.</param>
        private static string GetDeviceRegistryPropertyDoubleWord(bool isSuccess, DevicePropertyCode code, IntPtr returnBuffer)
        {
            string returnStr;

            if (isSuccess == false)
            {
                SystemErrorCode errorCode = (SystemErrorCode)Marshal.GetLastWin32Error();
                Logger.Warn($"Error getting 'REG_DWORD' {code} ({(uint)code}) value: {errorCode} ({(uint)errorCode}). Returning {NotAvailableString}");

                returnStr = NotAvailableString;
            }
            else
            {
                uint iPropertyValue = (uint)Marshal.ReadInt32(returnBuffer);

                // The value is best represented as a 32-bit hexadecimal number rather than an integer.
                returnStr = $"0x{iPropertyValue,8:X8}";
            }

            return returnStr;
        }

        /// <summary>
        /// Formats the result to a string if it is of <see cref="RegistryValueType.MultiString"/> type.
        /// Optionally it can output only the first entry.
        /// </summary>
        /// <param name="isSuccess">Status of the previous API result.</param>
        /// <param name="code">The queried <see cref="DevicePropertyCode"/>.</param>
        /// <param name="charBuffer">The char array holding the result.</param>
        /// <param name="isOnlyUseFirstEntry">Choose to either output only the first entry or all of them.</param>
        /// <returns></returns>
        internal static string GetDeviceRegistryPropertyMultiString(bool isSuccess, DevicePropertyCode code, char[] charBuffer, bool isOnlyUseFirstEntry)
        {
            string returnStr;

            if (isSuccess == false)
            {
                SystemErrorCode errorCode = (SystemErrorCode)Marshal.GetLastWin32Error();
                Logger.Warn($"Error getting 'REG_MULTI_SZ' {code} ({(uint)code}) value: {errorCode} ({(uint)errorCode}). Returning {NotAvailableString}");

                returnStr = NotAvailableString;
            }
            else
            {
                StringBuilder sbTemp = new StringBuilder();

                // The entries are separated with a character(0), and the list ends with a double character(0).
                List<string> lstMultiSzEntries = new List<string>();
                char cPrev = ' ';
                foreach (char c in charBuffer)
                {
                    if (c == '\0')
                    {
                        // Break if end of list is reached
                        if (cPrev == '\0')
                            break;

                        // Else, the character found is a delimiter character.
                        lstMultiSzEntries.Add(sbTemp.ToString());
                        sbTemp.Clear();
                    }
                    else
                    {
                        // Not a delimiter character, so just add to the string builder
                        sbTemp.Append(c);
                    }

                    // Save the character.
                    cPrev = c;
                }

                // Add the last entry
                lstMultiSzEntries.Add(sbTemp.ToString());

                // User just wants the 1st entry
                if (isOnlyUseFirstEntry)
                {
                    returnStr = lstMultiSzEntries.Count > 0 ? lstMultiSzEntries[0] : string.Empty;
                }
                else
                {
                    // The user wants all entries
                    StringBuilder sbReturnedString = new StringBuilder();
                    foreach (string s in lstMultiSzEntries)
                    {
                        if (!string.IsNullOrEmpty(s))
                        {
                            if (sbReturnedString.ToString().Length > 0)
                            {
                                sbReturnedString.Append(", ");
                            }

                            sbReturnedString.Append(s);
                        }
                    }

                    returnStr = sbReturnedString.ToString();
                }
            }

            return returnStr;
        }

        /// <summary>
        /// Formats the result to a string if it is of <see cref="RegistryValueType.String"/> type.
        /// </summary>
        /// <param name="isSuccess">Status of the previous API result.</param>
        /// <param name="code">The queried <see cref="DevicePropertyCode"/>.</param>
        /// <param name="stringBuffer">The allocated <see cref="StringBuilder"/> that contains the result of the last operation.</param>
        private static string GetDeviceRegistryPropertyString(bool isSuccess, DevicePropertyCode code, StringBuilder stringBuffer)
        {
            string returnStr;

            if (isSuccess == false)
            {
                SystemErrorCode errorCode = (SystemErrorCode)Marshal.GetLastWin32Error();
                Logger.Warn($"Error getting 'REG_SZ' {code} ({(uint)code}) value: {errorCode} ({(uint)errorCode}). Returning {NotAvailableString}");

                returnStr = NotAvailableString;
            }
            else
            {
                returnStr = stringBuffer.ToString();
            }

            return returnStr;
        }

        /// <summary>
        /// Gets the <see cref="NetworkInterface"/> list from the <see cref="DeviceInfoData"/>.
        /// </summary>
        /// <param name="hDeviceInfoSet">Pointer to the device information set.</param>
        /// <param name="deviceInfoDataDictionary">A dictionary with the <see cref="DeviceInfoData"/>.</param>
        private static List<NetworkInterface> GetNetworkInterfacesData(IntPtr hDeviceInfoSet, Dictionary<uint, DeviceInfoData> deviceInfoDataDictionary)
        {
            List<NetworkInterface> networkInterfaces = new List<NetworkInterface>();

            // Loop throughput the available network adapters.
            foreach (KeyValuePair<uint, DeviceInfoData> keyValuePair in deviceInfoDataDictionary)
            {
                const bool isOnlyUseFirstEntry = true;
                DeviceInfoData deviceInfoData = keyValuePair.Value;

                // FriendlyName will also be used as Description.
                string sFriendlyName = GetDeviceRegistryProperty(hDeviceInfoSet, deviceInfoData, DevicePropertyCode.FriendlyName, isOnlyUseFirstEntry);

                var networkInterface = new NetworkInterface
                {
                    DriverKey = GetDeviceRegistryProperty(hDeviceInfoSet, deviceInfoData, DevicePropertyCode.Driver, isOnlyUseFirstEntry),
                    HardwareId = GetDeviceRegistryProperty(hDeviceInfoSet, deviceInfoData, DevicePropertyCode.HardwareId, isOnlyUseFirstEntry),
                    Description = sFriendlyName,
                    Name = sFriendlyName
                };

                networkInterfaces.Add(networkInterface);
                Logger.Debug($"Found device #{keyValuePair.Key}: '{networkInterface.Description}'");
            }

            return networkInterfaces;
        }


        //- Public methods

        /// <summary>
        /// Gets all the <see cref="NetworkInterface"/>.
        /// </summary>
        /// <exception cref="SetupApiException">Thrown when the device info set fails to be returned, or something wrong happens during the getting of <see cref="NetworkInterface"/>.</exception>
        public static List<NetworkInterface> GetAllNetworkDevices()
        {
            // Get handle for all devices registered as a network interface.
            var deviceFilterGuid = new Guid(GUID_DEVINTERFACE_NETWORK);
            IntPtr hDeviceInfoSet = SetupApiMethods.SetupDiGetClassDevs(ref deviceFilterGuid, 0, IntPtr.Zero, Enums.DeviceGetterFilter.DeviceInterface);

            if (hDeviceInfoSet == new IntPtr(-1))
            {
                throw new SetupApiException("Failed to get device information set for the Network interfaces");
            }

            try
            {
                // Enumerate devices in the device information set.
                var appliedFilterDeviceInfoDataDictionary = new Dictionary<uint, DeviceInfoData>();

                uint iMemberIndex = 0;
                // Get information about all the installed devices for the specified device interface class.
                // The enumeration stops when ERROR_NO_MORE_ITEMS (259) is returned; other errors skip
                // to the next iMemberIndex.
                while (true)
                {
                    var deviceInfoData = new DeviceInfoData
                    {
                        CurrentBufferSize = (uint)Marshal.SizeOf(typeof(DeviceInfoData))
                    };

                    if (SetupApiMethods.SetupDiEnumDeviceInfo(hDeviceInfoSet, iMemberIndex, ref deviceInfoData) == false)
                    {
                        // SetupDiEnumDeviceInfo failed, which means that we got all devices in the device information set...
                        // or, something else happened, which would be another type of exception.
                        var errorCode = (SystemErrorCode)Marshal.GetLastWin32Error();
                        if (errorCode == SystemErrorCode.ErrorNoMoreItems)
                            break;

                        // Device Enumeration failed, so just continue with next device
                        Logger.Warn($"Error with device #{iMemberIndex}: {errorCode}, ({(uint)errorCode})");
                        iMemberIndex++;
                    }
                    else
                    {
                        // Success with enumeration:
                        // DeviceInfoData structure will hold the data of the device interface enumerated or retrived successfully.
                        appliedFilterDeviceInfoDataDictionary.CheckDeviceStatusAndAdd(deviceInfoData, iMemberIndex, hDeviceInfoSet);
                        iMemberIndex++;
                    }
                }

                return GetNetworkInterfacesData(hDeviceInfoSet, appliedFilterDeviceInfoDataDictionary);
            }
            catch (AccessViolationException ex)
            {
                Logger.Error("An Error occurred during getting the network devices list.", ex);
                throw new SetupApiException("An Error occurred during getting the network devices list.", ex);
            }
            finally
            {
                // Delete device information list because it is no longer needed
                SetupApiMethods.SetupDiDestroyDeviceInfoList(hDeviceInfoSet);
            }
        }
    }
}
