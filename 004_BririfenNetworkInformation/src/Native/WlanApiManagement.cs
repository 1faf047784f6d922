using Bririfen.NetworkInformation.Exceptions;
using Bririfen.NetworkInformation.Helpers;
using Bririfen.NetworkInformation.Native.Enums;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Bririfen.NetworkInformation.Native
{
    /// <summary>
    /// Class implementing the public management methods for the Windows WlanApi services.
    /// </summary>
    internal static class WlanApiManagement
    {
        public static int GetWlanSignalStrength(Guid netConfigInstanceId)
        {
            var clientVersion = ClientVersion.WindowsVista;
            IntPtr clientHandlePtr = WlanOpenHandle(ref clientVersion);

            int returnValue;
            try
            {
                returnValue = WlanQueryIntergerFromInterface(clientHandlePtr, netConfigInstanceId, WlanInterfaceOpCodes.Rssi);
            }
            finally
            {
                WlanCloseHandle(clientHandlePtr);
            }

            return SignalStrengthHelper.GetPercentFromDbm(returnValue);
        }

        // Closes a connection to the WLAN(WiFi) service.
        private static void WlanCloseHandle(IntPtr clientHandle)
        {
            uint wlanApiReturnValue = WlanApiMethods.WlanCloseHandle(clientHandle, IntPtr.Zero);

            var systemError = (SystemErrorCode)wlanApiReturnValue;
            if (systemError != SystemErrorCode.Success)
            {
                if (systemError == SystemErrorCode.ErrorInvalidHandle)
                    throw new WlanApiException("The handle clientHandle was not found in the handle table.");
                else
                    throw new WlanApiException("Unkown error in WlanCloseHandle. Check inner exception for further details.",
                        new Win32Exception((int)systemError));
            }
        }

        // Opens a new WLAN (Wifi) handle so the client can communicate with the Wlan (Wifi) subsystem.
        private static IntPtr WlanOpenHandle(ref ClientVersion version)
        {
            // Placeholder for the OUT parameter pClientHandle.
            IntPtr clientHandle = IntPtr.Zero;

            uint wlanApiReturnValue = WlanApiMethods.WlanOpenHandle(version, IntPtr.Zero, ref version, ref clientHandle);

            var systemError = (SystemErrorCode)wlanApiReturnValue;
            if (systemError != SystemErrorCode.Success)
            {
                if (systemError == SystemErrorCode.ErrorNotEnoughMemory)
                    throw new WlanApiException("Failed to allocate memory to create the client context.", new OutOfMemoryException());
                else if (systemError == SystemErrorCode.ErrorRemoteSessionLimitExceeded)
                    throw new WlanApiException("Too many handles have been issued by the server.");
                else if (systemError == SystemErrorCode.ErrorServiceNotActive)
                    throw new WlanApiException("The WLAN AutoConfig service has not been started.");
                else
                    throw new WlanApiException("Unkown error in WlanOpenHandle. Check inner exception for further details.",
                        new Win32Exception((int)systemError));
            }

            return clientHandle;
        }

        // Queries a specific value from a specific network interface.
        // The values are int, so this will only work for booleans, int32's, enums,...;
        // Other types require a diffferent method to query and return the value.
        private static int WlanQueryIntergerFromInterface(IntPtr clientHandle, Guid interfaceGuid, WlanInterfaceOpCodes wlanInterfaceOpCode)
        {
            int returnValue;
            IntPtr dataBufferPointer = IntPtr.Zero;

            // ignore response size. Length is fixed at 4. (i.e. int, bool,...)
            uint retBufferSize;
            WlanOpcodeValueType wlanOpcodeValueType;

            uint wlanApiReturnValue = WlanApiMethods.WlanQueryInterface(clientHandle, interfaceGuid, wlanInterfaceOpCode, IntPtr.Zero, out retBufferSize, out dataBufferPointer, out wlanOpcodeValueType);

            var systemError = (SystemErrorCode)wlanApiReturnValue;
            if (systemError != SystemErrorCode.Success)
            {
                if (systemError == SystemErrorCode.ErrorNotFound)
                    returnValue = SignalStrengthHelper.GetDbmFromPercent(0);
                else if (systemError == SystemErrorCode.ErrorNotEnoughMemory)
                    throw new WlanApiException("Not enough memory is available to process this request and allocate memory for the query results.", new OutOfMemoryException());
                else
                    throw new WlanApiException("Unkown error in WlanQueryInterface. Check inner exception for further details.",
                        new Win32Exception((int)systemError));
            }
            else
            {
                // Convert the returned data to an integer.  dataBufferPointer is OUT.  
                // We will get back a pointer to an integer (rather than an actual value).
                // So, read the value through its pointer location.
                try
                {
                    returnValue = Marshal.ReadInt32(dataBufferPointer);
                }
                finally
                {
                    // Frees allocated memory for an object that is returned from the wLAN API.
                    WlanApiMethods.WlanFreeMemory(dataBufferPointer);
                }
            }

            return returnValue;
        }
    }
}
