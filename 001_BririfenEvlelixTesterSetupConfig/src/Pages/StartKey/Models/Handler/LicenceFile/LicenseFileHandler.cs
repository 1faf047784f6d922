using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Common.Logging;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Exceptions;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Localization;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.Core.Exceptions;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.Core.Extensions;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Properties;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.Models.Handler.LicenceFile
{
    public class LicenseFileHandler
    {
        private const string LicenseFileNameEndPattern = "_([0-9]{8})\\.txt$";
        private const string LicenseFileNamePattern = "^[A-Za-z0-9]+_[0-9]{3}_([0-9]{8})\\.txt$";
        private const string StartKeyPattern = "^[A-Za-z0-9]{1}$";
        private static readonly ILog Logger = LogManager.GetLogger<LicenseFileHandler>();

        public string GetInitialStartKeySearchDirectory(string hardwareId, int appId)
        {
            List<FileInfo> licenseFiles = new List<FileInfo>();

            //Searching for removable drives
            IEnumerable<DriveInfo> driveInfos = this.GetRemovableDrives();

            //Searching for license files on removable drives
            foreach (DriveInfo drive in driveInfos)
            {
                licenseFiles.AddRange(GetAllLicenseFiles(drive));
            }

            //Use the directory of the first license file found
            string returnPath = string.Empty;

            if (licenseFiles.Any())
            {
                FileInfo fileInfoExists = licenseFiles.First();
                if (fileInfoExists != null)
                {
                    returnPath = fileInfoExists.DirectoryName;
                }
                else if (driveInfos.First() != null)
                {
                    returnPath = driveInfos.First().RootDirectory.FullName;
                }
            }

            return returnPath;
        }

        public string ImportStartKeyUsb(FileInfo licenseFile, string hardwareId, int appId)
        {
            // If no source file has been defined by the user,
            // search internally for possible source files.
            FileInfo currLicenseFile = licenseFile;
            if (currLicenseFile == null)
            {
                currLicenseFile = SearchBestLicenseFile(hardwareId, appId);
            }

            // Source file has been found.
            // Read out and return the search key.
            if (currLicenseFile != null)
            {
                Logger.Info($"Found license file: {currLicenseFile.FullName}");
                return ReadLicenseFile(currLicenseFile);
            }

            //No source file has been found. 
            throw new StartKeyException(
                Resources.Common_Error,
                Resources.StartKey_Error_ImportUsb_NoLicenseFound,
                string.Empty,
                ErrorCode.StartKey_ImportUsb_NoLicenseFound);
        }

        /// <summary>
        /// Get all license files on a specified drive location.
        /// </summary>
        /// <param name="removableDrive">Info of the specified drive.</param>
        /// <returns>Enumeration of <see cref="FileInfo"/>objects.</returns>
        private static IEnumerable<FileInfo> GetAllLicenseFiles(DriveInfo removableDrive)
        {
            return removableDrive.RootDirectory.GetFiles("*_*_*.txt", SearchOption.TopDirectoryOnly).Where(fileInfo => Regex.Match(fileInfo.Name, LicenseFileNamePattern).Success);
        }

        /// <summary>
        /// Check if a drive is removable (floppy disk, CD and USB stick are valid)
        /// </summary>
        /// <param name="driveInfo">The information of the drive</param>
        /// <returns>Is removable (false/true)</returns>
        private static bool IsExternalStorageDevice(DriveInfo driveInfo)
        {
            bool isExternalStorageDevice = false;

            if (!driveInfo.IsReady)
            {
                //Drive is not online
                return false;
            }

            DriveType driveType = driveInfo.DriveType;
            switch (driveType)
            {
                case DriveType.CDRom: //CD
                case DriveType.Removable: //Floppy disk / USB drive
                    isExternalStorageDevice = true;
                    break;

                case DriveType.Fixed: //Hard drive; HDD and USB drive will be seen as fixed!!

                    //Now check if it really is a USB drive
                    StorageBusType storageBustype = driveInfo.GetStorageBusType();
                    Logger.Debug($"StorageBusType of fixed drive {driveInfo.Name} is {storageBustype}.");

                    isExternalStorageDevice = storageBustype == StorageBusType.USB ||
                                              storageBustype == StorageBusType.IEEE1394;
                    break;

                default:
                    Logger.Debug($"DriveType of drive {driveInfo.Name} is {driveType}");
                    break;
            }

            return isExternalStorageDevice;
        }

        /// <summary>
        /// Get newer file of two files, based on Date formatted license file names.
        /// </summary>
        /// <param name="firstFileInfo">info object of the first file</param>
        /// <param name="secondFileInfo">info object of the second file</param>
        /// <returns>newer file of two files, based on Date formatted license file names</returns>
        private FileInfo GetNewerStartKey(FileInfo firstFileInfo, FileInfo secondFileInfo)
        {
            Match matchFirstFile = Regex.Match(firstFileInfo.Name, LicenseFileNamePattern);
            Match matchSecondFile = Regex.Match(secondFileInfo.Name, LicenseFileNamePattern);

            bool isSecondFileNewer = int.Parse(matchFirstFile.Groups[1].Value) <= int.Parse(matchSecondFile.Groups[1].Value);

            return isSecondFileNewer ? secondFileInfo : firstFileInfo;
        }

        /// <summary>
        /// Search all removable drives in the system 
        /// </summary>
        /// <returns>List of available removable drives in the system</returns>
        private IEnumerable<DriveInfo> GetRemovableDrives()
        {
            List<DriveInfo> removableDrives = new List<DriveInfo>();
            DriveInfo[] allDrives;
            allDrives = DriveInfo.GetDrives();

            foreach (DriveInfo di in allDrives)
            {
                if (IsExternalStorageDevice(di))
                {
                    removableDrives.Add(di);
                }
            }

            return removableDrives;
        }

        private List<FileInfo> GetValidLicenseFiles(DriveInfo removableDrive, string hardwareId, int appId)
        {
            // Parse all licence files and extract those whose names are valid in combination with the connected HW.

            IEnumerable<FileInfo> allLicenseFiles = GetAllLicenseFiles(removableDrive);
            List<FileInfo> hardwareSpecificLicenseFiles = new List<FileInfo>();
            foreach (FileInfo fileInfo in allLicenseFiles)
            {
                if (Regex.Match(fileInfo.Name, $"^{hardwareId}_{appId}{LicenseFileNameEndPattern}").Success)
                {
                    hardwareSpecificLicenseFiles.Add(fileInfo);
                }
            }

            return hardwareSpecificLicenseFiles.ToList();
        }

        private string ReadLicenseFile(FileInfo licenseFile)
        {
            try
            {
                using (StreamReader streamReader = new StreamReader(licenseFile.FullName))
                {
                    // Read valid characters from file up to the maximum start key length.
                    // If a char is not valid it will not appear in the final string.
                    StringBuilder returnValue = new StringBuilder();

                    while (streamReader.Peek() != -1 &&
                           returnValue.Length < Settings.Default.StartKey_MaxLength)
                    {
                        char tempvalue = (char)streamReader.Read();

                        if (Regex.IsMatch(tempvalue.ToString(), StartKeyPattern))
                        {
                            returnValue.Append(tempvalue);
                        }
                    }

                    return returnValue.ToString();
                }
            }
            catch (Exception ex)
            {
                if (ex is SetupException) throw;
                throw new StartKeyException(
                    Resources.Common_Error,
                    Resources.StartKey_Error_ImportUsb_FileOpenToRead,
                    licenseFile.FullName,
                    ErrorCode.StartKey_ImportUsb_FileOpenToRead,
                    ex);
            }
        }

        /// <summary>
        /// Search the license file with the newest date.
        /// </summary>
        /// <returns>The file information object of newest license file.</returns>
        private FileInfo SearchBestLicenseFile(string hardwareId, int appId)
        {
            List<FileInfo> licenseFiles = new List<FileInfo>();

            //Searching for removable drives
            foreach (DriveInfo driveInfo in this.GetRemovableDrives())
            {
                licenseFiles.AddRange(this.GetValidLicenseFiles(driveInfo, hardwareId, appId));
            }

            //Searching for newest license file
            FileInfo bestLicenseFile = null;

            foreach (FileInfo licenseFile in licenseFiles)
            {
                bestLicenseFile = bestLicenseFile == null ? licenseFile : this.GetNewerStartKey(bestLicenseFile, licenseFile);
            }

            return bestLicenseFile;
        }
    }
}
