/*
 * Builds key/value messages for the system monitor and sends them through EvlelixUtilitiesWrapper.
 * SendSysMonLog returns at once when the setting read at type initialization is off. Otherwise,
 * under one lock, it chooses a key/value string by SysMonLogParameters.Function: fixed pairs for
 * simple functions, GetKeyValuesForComplexFunctions for settings-bearing ones. It then maps the
 * function to its monitor name and sends. Failures of the four caught types are counted in a
 * shared static counter that each successful send resets; after five failures in a row, no further
 * sends are attempted for the life of the process.
 */
using Common.Logging;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Exceptions;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Logging
{
    public static class SysMonLoggingHelper
    {
        private const string MessageApplication = "ConfigAssist";
        /// <summary>
        /// Keys and values share this separator, so a pair list becomes key;value;key;value with no
        /// other framing.
        /// </summary>
        private const string MessageDelimiter = ";";
        private const string MessageItemDnsSettings = "DNS-Settings";
        private const string MessageItemIpSettings = "IP-Settings";
        private const string MessageItemIpVersion = "IP-Version";
        private const string MessageItemOnlineUpdateActivated = "activated";
        private const string MessageItemOnlineUpdateRetusMode = "RetusMode";
        private const string MessageItemProxyAuthentificationUsed = "AuthentificationUsed";
        private const string MessageItemProxyAutomaticDetection = "AutomaticDetection";
        private const string MessageItemProxyProxyUsed = "ProxyUsed";
        private const string MessageItemProxyUseScriptForProxy = "UseScriptForProxy";
        private const string MessageItemServerCheckManuallyStarted = "manuallyStarted";
        private const string MessageItemServerCheckNotReachableServerList = "notReachableServerList";
        private const string MessageItemWlanEncryption = "Verschlüsselungsart";
        private const string MessageItemWlanFrequencyBand = "Frequenzband";
        private const string MessageItemWlanManualConfiguration = "ManualConfiguration";
        private const string MessageItemWlanSsid = "SSID";
        private const string MessageItemWlanStandard = "WLAN-Standard";
        private const string MessageStateRunning = "Running";
        private const string MessageValueIsAutomatically = "Automatically";
        private const string MessageValueIsManually = "Manually";
        private const string MessageValueRetusFull = "RetusFull";
        private const string MessageValueRetusLight = "RetusLight";
        private const uint SysMonSendFailCounterResetValue = 0;
        /// <summary>
        /// Once the failure count reaches this value, sends stop. SendApplicationMessage only sends
        /// while the count is below it, and only a successful send resets it.
        /// </summary>
        private const uint SysMonSendFailCounterThresholdValue = 5;
        /// <summary>
        /// Written in place of null, empty or whitespace-only values so every slot between
        /// delimiters has content, e.g. a null SSID gives "SSID; ".
        /// </summary>
        private const string WhiteSpace = " ";

        /// <summary>
        /// Read once when the type is initialized, so changing the setting while the application
        /// runs has no effect here until restart.
        /// </summary>
        private static readonly bool IsSysMonLoggingOn = Settings.Default.IsSysMonLoggingOn;

        private static readonly ILog Logger = LogManager.GetLogger(typeof(SysMonLoggingHelper));

        /// <summary>
        /// Every function passed to SendSysMonLog needs an entry here, because the name is looked
        /// up with the indexer.
        /// </summary>
        private static readonly Dictionary<SysMonFunction, string> MessageFunctions = new Dictionary<SysMonFunction, string>
        {
            { SysMonFunction.GuiStart, "GUI_Start" },
            { SysMonFunction.GuiQuit, "GUI_Quit" },
            { SysMonFunction.Error, "Error" },

            { SysMonFunction.StartPageImportConfiguration, "StartPage_ImportConfiguration" },
            { SysMonFunction.StartPageConfigure, "StartPage_Configure" },
            { SysMonFunction.StartPageExportConfiguration, "StartPage_ExportConfiguration" },

            { SysMonFunction.WlanExtendedConfigure, "WlanExtendedConfigure" },
            { SysMonFunction.LanExtendedConfigure, "LanExtendedConfigure" },
            { SysMonFunction.ProxyExtendedConfigure, "ProxyExtendedConfigure" },
            { SysMonFunction.WisExtendedConfigure, "WisExtendedConfigure" },

            { SysMonFunction.StartKeyDeviceDataExported, "StartKeyDeviceDataExported" },
            { SysMonFunction.StartKeyOnlineImported, "StartKeyOnlineImported" },
            { SysMonFunction.StartKeyUsbImported, "StartKeyUsbImported" },
            { SysMonFunction.StartKeyManualImported, "StartKeyManualImported" },

            { SysMonFunction.VciPaired, "VciPaired" },

            { SysMonFunction.OnlineUpdateConfigure, "OnlineUpdateConfigure" },

            { SysMonFunction.ServerCheck, "ServerCheck" },
            { SysMonFunction.AdditionalInformationUsed, "AdditionalInformationUsed" },

            { SysMonFunction.FinalPageExportConfiguration, "FinalPage_ExportConfiguration" },

            { SysMonFunction.SystemFilesCheck, "SystemfilesCheck" }
        };

        /// <summary>
        /// Serializes the whole build-and-send sequence so the shared failure counter and sends
        /// from several threads do not interleave.
        /// </summary>
        private static readonly object SyncRoot = new object();

        /// <summary>
        /// Counts consecutive failed sends; it is read and written only while SyncRoot is held.
        /// </summary>
        private static uint sysMonSendFailCounter = SysMonSendFailCounterResetValue;

        public static void SendSysMonLog(SysMonLogParameters parameters)
        {
            // Checked before taking the lock, so disabled logging builds no message and takes no
            // lock.
            if (!IsSysMonLoggingOn)
            {
                return;
            }

            lock (SyncRoot)
            {
                // Every function is reported as running except Error, which overrides the state
                // below.
                string messageState = MessageStateRunning;
                string messageKeyValues = null;

                try
                {
                    switch (parameters.Function)
                    {
                        case SysMonFunction.GuiStart:
                            // Gives e.g. Version;<version>; a null or empty version becomes
                            // "Version; " after whitespace substitution.
                            messageKeyValues = CreateKeyValuesString("Version", parameters.ApplicationVersion);
                            break;

                        case SysMonFunction.GuiQuit:
                            messageKeyValues = CreateKeyValuesString("Process", "GUI");
                            break;

                        case SysMonFunction.SystemFilesCheck:
                            messageKeyValues = CreateKeyValuesString("SystemfilesMissing", bool.TrueString); // As this operation is only logged for missing system files. Leave it hard coded.
                            break;

                        case SysMonFunction.Error:
                            messageState = "Error";
                            // The error code is sent as its numeric value through the uint cast,
                            // not as its enum name.
                            messageKeyValues = CreateKeyValuesString("ErrorCode", ((uint)parameters.ErrorCode).ToString());
                            break;

                        case SysMonFunction.AdditionalInformationUsed:
                            messageKeyValues = CreateKeyValuesString("URL", parameters.AdditionalInformationUsedUrl);
                            break;

                        default:
                            // All other functions are resolved there; the ones without a case
                            // there, such as start-page, start-key and VciPaired events, get an
                            // empty key/value string.
                            messageKeyValues = GetKeyValuesForComplexFunctions(parameters);
                            break;
                    }

                    // A function with no entry in MessageFunctions makes this indexer throw
                    // KeyNotFoundException, which is not among the types caught below and so
                    // reaches the caller.
                    SendApplicationMessage(messageState, MessageFunctions[parameters.Function], messageKeyValues);
                }
                catch (ArgumentException ex)
                {
                    // Failures from building or sending the message are logged and counted here
                    // instead of being rethrown, so these types do not reach the caller.
                    HandleSysMonSendException(ex);
                }
                catch (System.IO.IOException ex)
                {
                    HandleSysMonSendException(ex);
                }
                catch (ExternalLibraryException ex)
                {
                    HandleSysMonSendException(ex);
                }
                catch (SocketException ex)
                {
                    HandleSysMonSendException(ex);
                }
            }
        }

        /// <summary>
        /// Joins alternating keys and values, e.g. ("Process", "GUI") gives "Process;GUI". Null,
        /// zero-length or odd-length input throws ArgumentException, which SendSysMonLog catches
        /// and counts as a send failure.
        /// </summary>
        private static string CreateKeyValuesString(params string[] values)
        {
            if (values == null || values.Length == 0 || values.Length % 2 != 0)
            {
                throw new ArgumentException("Number of values is 0, negative or odd.", nameof(values));
            }

            var prepared = ReplaceEmptyOrNullWithWhiteSpace(values);

            return string.Join(MessageDelimiter, prepared);
        }

        private static string GetIsAutomaticString(this bool isAutomatic)
        {
            return isAutomatic ? MessageValueIsAutomatically : MessageValueIsManually;
        }

        /// <summary>
        /// Second dispatch level for functions that carry several settings. Any other function
        /// yields string.Empty, which is sent as is because it bypasses CreateKeyValuesString and
        /// its whitespace substitution.
        /// </summary>
        private static string GetKeyValuesForComplexFunctions(SysMonLogParameters parameters)
        {
            string messageKeyValues;

            switch (parameters.Function)
            {
                case SysMonFunction.WlanExtendedConfigure:
                    messageKeyValues = GetKeyValuesWlanExtended(parameters);
                    break;

                case SysMonFunction.LanExtendedConfigure:
                    messageKeyValues = GetKeyValuesLanExtended(parameters);
                    break;

                case SysMonFunction.ProxyExtendedConfigure:
                    messageKeyValues = GetKeyValuesProxyExtended(parameters);
                    break;

                case SysMonFunction.OnlineUpdateConfigure:
                    messageKeyValues = GetKeyValuesOnlineUpdate(parameters);
                    break;

                case SysMonFunction.ServerCheck:
                    messageKeyValues = GetKeyValuesServerCheck(parameters);
                    break;

                default:
                    messageKeyValues = string.Empty;
                    break;
            }

            return messageKeyValues;
        }

        private static string GetKeyValuesLanExtended(SysMonLogParameters parameters)
        {
            // Example: automatic IP and manual DNS give
            // IP-Version;<IpVersion>;IP-Settings;Automatically;DNS-Settings;Manually.
            return CreateKeyValuesString(
                MessageItemIpVersion, parameters.IpVersion.ToString(),
                MessageItemIpSettings, parameters.IpSettingsIsSetAutomatically.GetIsAutomaticString(),
                MessageItemDnsSettings, parameters.DnsSettingsIsSetAutomatically.GetIsAutomaticString());
        }

        private static string GetKeyValuesOnlineUpdate(SysMonLogParameters parameters)
        {
            // The activation flag is sent as True or False; the mode is RetusLight when the light
            // flag is set, otherwise RetusFull.
            return CreateKeyValuesString(
                MessageItemOnlineUpdateActivated, parameters.OnlineUpdateIsActivated.ToString(),
                MessageItemOnlineUpdateRetusMode, parameters.OnlineUpdateIsRetusLight ? MessageValueRetusLight : MessageValueRetusFull);
        }

        private static string GetKeyValuesProxyExtended(SysMonLogParameters parameters)
        {
            // Four flags in fixed order, each via bool.ToString, e.g.
            // AutomaticDetection;True;UseScriptForProxy;False;ProxyUsed;True;AuthentificationUsed;False.
            return CreateKeyValuesString(
                MessageItemProxyAutomaticDetection, parameters.ProxyIsAutomaticDetection.ToString(),
                MessageItemProxyUseScriptForProxy, parameters.ProxyIsUsingScript.ToString(),
                MessageItemProxyProxyUsed, parameters.ProxyIsUsed.ToString(),
                MessageItemProxyAuthentificationUsed, parameters.ProxyIsAuthentificationUsed.ToString());
        }

        private static string GetKeyValuesServerCheck(SysMonLogParameters parameters)
        {
            // A null or empty server list is sent as a single space, e.g.
            // "manuallyStarted;False;notReachableServerList; ".
            return CreateKeyValuesString(
                MessageItemServerCheckManuallyStarted, parameters.ServerCheckIsStartedManually.ToString(),
                MessageItemServerCheckNotReachableServerList, parameters.NotReachableServerList);
        }

        private static string GetKeyValuesWlanExtended(SysMonLogParameters parameters)
        {
            // The manual-configuration flag is negated before formatting, so a manual
            // configuration reports Manually and an automatic one Automatically. The frequency
            // band value is always empty and therefore always goes out as a space.
            return CreateKeyValuesString(
                MessageItemWlanSsid, parameters.WlanSsid,
                MessageItemWlanEncryption, parameters.WlanEncryption.ToString(),
                MessageItemWlanStandard, parameters.WlanStandard.ToString(),
                MessageItemIpVersion, parameters.IpVersion.ToString(),
                MessageItemIpSettings, parameters.IpSettingsIsSetAutomatically.GetIsAutomaticString(),
                MessageItemDnsSettings, parameters.DnsSettingsIsSetAutomatically.GetIsAutomaticString(),
                MessageItemWlanManualConfiguration, (!parameters.WlanIsManualConfiguration).GetIsAutomaticString(),
                MessageItemWlanFrequencyBand, string.Empty); // Not supported (anymore)...
        }

        /// <summary>
        /// Adds one consecutive failure and logs it, with the stack trace at trace level. The stop
        /// notice is logged when the count reaches five; from then on no send is attempted, so the
        /// count stays there.
        /// </summary>
        private static void HandleSysMonSendException(Exception ex)
        {
            ++sysMonSendFailCounter;
            Logger.Error($"Send monitor task failed {sysMonSendFailCounter} times.");
            Logger.Trace($"StackTrace:{Environment.NewLine}{ex.StackTrace}");

            if (sysMonSendFailCounter == SysMonSendFailCounterThresholdValue)
            {
                Logger.Error("No further attempts to send SysMon logging messages will be made until the application will be restarted.");
            }
        }

        /// <summary>
        /// Replaces values which are empty or null with whitespace in one input array of strings.
        /// </summary>
        /// <param name="values"> Input array of strings. </param>
        /// <returns> Array of strings with empty or null values replaced with whitespace.
        /// Also values with containing only whitespace are taken. </returns>
        private static IEnumerable<string> ReplaceEmptyOrNullWithWhiteSpace(IEnumerable<string> values)
        {
            // Whitespace-only values are replaced too, so "  " and "" both become one space; the
            // sequence is lazy and is enumerated by string.Join.
            return values.Select(value => string.IsNullOrWhiteSpace(value) ? WhiteSpace : value);
        }

        private static void SendApplicationMessage(string messageState, string messageFunction, string messageKeyValues)
        {
            // The prepared message is logged before the enabled and threshold checks, so it
            // appears in the local log even when it is not sent.
            Logger.Info($"Prepared log message: {MessageApplication}, {messageState}, {messageFunction}, Keys/Values: {messageKeyValues}");

            if (!IsSysMonLoggingOn)
            {
                Logger.Info("SysMon Logging is turned off. The log message was not sent.");
                return;
            }

            // Once five consecutive failures are counted, the send is skipped without any further
            // log entry beyond the one written above.
            if (sysMonSendFailCounter < SysMonSendFailCounterThresholdValue)
            {
                EvlelixUtilitiesWrapper.SendApplicationMessage(MessageApplication, messageState, messageFunction, messageKeyValues);

                // Reached only when the wrapper call returns without throwing, so one success
                // clears earlier failures, e.g. four failures then a success leave the count at
                // zero.
                sysMonSendFailCounter = SysMonSendFailCounterResetValue;
                Logger.Info("Sent log message to SysMon successfully.");
            }
        }
    }
}
