/*
 * Writes the system number, hardware ID and app ID as three labelled lines to a text file and
 * turns any failure into a StartKeyException. The exception's type selects a localized comment and
 * error code from a lookup table. Unlisted types get an empty comment and the Unknown code.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Localization;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.Core.Exceptions;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.Models.Helper
{
    public static class SystemInfoExporter
    {
        /// <summary>
        /// Keys are matched by exact runtime type, not by inheritance. FileNotFoundException
        /// derives from IOException but is not listed, so it maps to Unknown rather than the IO
        /// entry, while DirectoryNotFoundException hits its own entry.
        /// </summary>
        private static readonly Dictionary<Type, Tuple<string, ErrorCode>> ExceptionHandlingDictionary = new Dictionary<Type, Tuple<string, ErrorCode>>
        {
            { typeof(UnauthorizedAccessException), Tuple.Create(Resources.StartKey_Error_ExportSysInfo_UnauthorizedAccess_Comment, ErrorCode.StartKey_ExportSysInfo_UnauthorizedAccess) },
            { typeof(DirectoryNotFoundException), Tuple.Create(Resources.StartKey_Error_ExportSysInfo_DirectoryNotFound_Comment, ErrorCode.StartKey_ExportSysInfo_DirectoryNotFound) },
            { typeof(PathTooLongException), Tuple.Create(Resources.StartKey_Error_ExportSysInfo_PathTooLong_Comment, ErrorCode.StartKey_ExportSysInfo_PathTooLong) },
            { typeof(IOException), Tuple.Create(Resources.StartKey_Error_ExportSysInfo_IO_Comment, ErrorCode.StartKey_ExportSysInfo_IO) },
            { typeof(SecurityException), Tuple.Create(Resources.StartKey_Error_ExportSysInfo_Security_Comment, ErrorCode.StartKey_ExportSysInfo_Security) }
        };

        public static void ExportSystemInfo(string fileName, int appId, string hardwareId, string systemNumber)
        {
            try
            {
                // Passing false for append truncates an existing file, so each export replaces the
                // previous content.
                using (StreamWriter sw = new StreamWriter(fileName, false))
                {
                    sw.WriteLine("System ID: " + systemNumber);
                    sw.WriteLine("Hardware ID: " + hardwareId);
                    sw.WriteLine($"App ID: {appId}");
                }
            }
            catch (Exception exception)
            {
                HandleException(exception);
            }
        }

        private static void HandleException(Exception exception)
        {
            string exceptionFurtherComment = string.Empty;
            ErrorCode errorCode = ErrorCode.StartKey_ExportSysInfo_Unknown;

            if (ExceptionHandlingDictionary.TryGetValue(exception.GetType(), out Tuple<string, ErrorCode> exceptionValues))
            {
                exceptionFurtherComment = exceptionValues.Item1;
                errorCode = exceptionValues.Item2;
            }

            // The caught exception is kept as the inner exception so that its details are not
            // lost.
            throw new StartKeyException(
                Resources.Common_Error,
                Resources.StartKey_Error_ExportSysInfo,
                exceptionFurtherComment,
                errorCode,
                exception);
        }
    }
}
