using Common.Logging;
using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using SystemInterface.IO;
using SystemInterface.Security.AccessControl;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssistServiceExtension.Manager
{
    /// <summary>
    /// Contains functionality for setting and retrieving files information.
    /// </summary>
    public class FileManager
    {
        private const FileSystemRights NeededFileSystemRights = FileSystemRights.ReadData |
                FileSystemRights.WriteData | FileSystemRights.AppendData | FileSystemRights.ReadExtendedAttributes |
                FileSystemRights.WriteExtendedAttributes | FileSystemRights.ExecuteFile |
                FileSystemRights.ReadAttributes | FileSystemRights.WriteAttributes | FileSystemRights.Delete |
                FileSystemRights.ReadPermissions | FileSystemRights.Synchronize;

        private readonly IDirectoryInfo absolutePathFolder;

        private readonly AccessControlType accessControlType;
        private readonly FileSystemRights fileSystemRights;
        private readonly InheritanceFlags inheritanceFlags;
        private readonly IdentityReference userIdentifier;

        private static readonly ILog Logger = LogManager.GetLogger(typeof(FileManager));

        /// <summary>
        /// Initializes a new instance of <see cref="FileManager"/>.
        /// </summary>
        /// <param name="absolutePathFolder">The absolute path of the folder from which to give users access.</param>
        /// <param name="userIdentifier">The user identifier.</param>
        /// <param name="fileSystemRights">
        /// <para>One or more of the <see cref="System.Security.AccessControl.FileSystemRights" /></para>
        /// <para>values that represents the rights to&#160;create, get, set, or delete.</para>
        /// </param>
        /// <param name="accessControlType">
        /// One of the <see cref="System.Security.AccessControl.AccessControlType" /> values that specifies
        /// whether to allow or deny this rule.
        /// </param>
        /// <param name="inheritanceFlags">
        /// One of the <see cref="System.Security.AccessControl.InheritanceFlags" /> values that specifies
        /// whether the access rule should be inherited by child objects.
        /// </param>
        public FileManager(IDirectoryInfo absolutePathFolder, IdentityReference userIdentifier, 
            FileSystemRights fileSystemRights, AccessControlType accessControlType, InheritanceFlags inheritanceFlags)
        {
            this.absolutePathFolder = absolutePathFolder;
            this.userIdentifier = userIdentifier;
            this.fileSystemRights = fileSystemRights;
            this.accessControlType = accessControlType;
            this.inheritanceFlags = inheritanceFlags;
        }

        /// <summary>
        /// Gives users access to a folder, so that files in folder can be read and written.
        /// </summary>
        public void GiveUsersAccess()
        {
            try
            {
                if (!absolutePathFolder.Exists)
                {
                    Logger.Info($"Creating {absolutePathFolder} folder.");

                    absolutePathFolder.Create();
                    AddDirectorySecurity();
                }
                else if (ExistsRuleInFolder() == false)
                {
                    AddDirectorySecurity();
                    Logger.Info($"Permission to read and write on files in {absolutePathFolder} set.");
                }
                else
                {
                    Logger.Info($"Permission to read and write on files in {absolutePathFolder} was already set.");
                }
            }  /*--
                   @exhandler
                   type: System.IO.FileNotFoundException
                   reason: file can't be found when checking or setting directory security
                   effect: nothing happens.
                   --*/
            catch (FileNotFoundException filenotfoundexception)
            {
                Logger.Warn("File not found.");
            }  /*--
                   @exhandler
                   type: System.IO.DirectoryNotFoundException
                   reason: directory can't be found when checking or setting directory security
                   effect: nothing happens.
                   --*/
            catch (DirectoryNotFoundException directorynotfoundexception)
            {
                Logger.Warn($"'{absolutePathFolder}' was not found.");
            }  /*--
                   @exhandler
                   type: System.NotSupportedException
                   reason: 'path' exists but it is in an unsupported format
                   effect: nothing happens.
                   --*/
            catch (NotSupportedException notsupportedexception)
            {
                Logger.Warn($"'{absolutePathFolder}' contains a colon character (:) that is not part of a drive label .");
            }  /*--
                   @exhandler
                   type: System.UnauthorizedAccessException
                   reason: caller has no access to the directory
                   effect: nothing happens.
                   --*/
            catch (UnauthorizedAccessException unauthorizedexception)
            {
                Logger.Warn($"Unauthorized access to '{absolutePathFolder}'.");
            }  /*--
                   @exhandler
                   type: System.ArgumentException
                   reason: access rights or some of the parameter is null
                   effect: nothing happens.
                   --*/
            catch (ArgumentException argumentexception)
            {
                System.Text.StringBuilder builder = new System.Text.StringBuilder();

                builder.Append($"Absolute folder path: '{absolutePathFolder}', User identifier: '{userIdentifier}', ");
                builder.Append($"File system rights: '{fileSystemRights}', Access control type: '{accessControlType}' or ");
                builder.Append($"Inheritance flags: '{inheritanceFlags}'  is not a valid path.");

                Logger.Warn(builder.ToString(), argumentexception);
            }  /*--
                   @exhandler
                   type: System.Security.SecurityException
                   reason: Caller does not have the required rights to access absolutePathFolder.
                   effect: nothing happens.
                   --*/
            catch (System.Security.SecurityException securityexception)
            {
                Logger.Warn($"The caller does not have the required permission to access '{absolutePathFolder}'.");
            }  /*--
                   @exhandler
                   type: System.IO.PathTooLongException
                   reason: absolutePathFolder is too long
                   effect: nothing happens.
                   --*/
            catch (PathTooLongException pathtoolongexception)
            {
                Logger.Warn($"The path '{absolutePathFolder}' is too long.");
            }  /*--
                   @exhandler
                   type: System.IO.IOException
                   reason: Directory can't be accessed
                   effect: nothing happens.
                   --*/
            catch (IOException ioexception)
            {
                Logger.Warn($"An I/O error occurred while opening the directory '{absolutePathFolder}'.", ioexception);
            }  /*--
                   @exhandler
                   type: System.SystemException
                   reason: Something else went wrong.
                   effect: nothing happens.
                   --*/
            catch (SystemException systemexception)
            {
                Logger.Warn($"The path '{absolutePathFolder}' could not be found or modified.", systemexception);
            }
        }

        /// <summary>
        /// Adds the directory security.
        /// </summary>
        private void AddDirectorySecurity()
        {
            IDirectorySecurity directorySecurity = absolutePathFolder.GetAccessControl();

            Logger.Info($"Giving rights to {absolutePathFolder} folder.");

            directorySecurity.DirectorySecurityInstance.AddAccessRule(new FileSystemAccessRule(userIdentifier,
                fileSystemRights, inheritanceFlags, PropagationFlags.None, accessControlType));

            absolutePathFolder.SetAccessControl(directorySecurity);
        }

        /// <summary>
        /// Checks if folder contains needed access rule for users.
        /// </summary>
        private bool ExistsRuleInFolder()
        {
            AuthorizationRuleCollection folderRules = absolutePathFolder.GetAccessControl().DirectorySecurityInstance
                .GetAccessRules(includeExplicit: true, includeInherited: false, typeof(SecurityIdentifier));

            foreach (FileSystemAccessRule fileSystemAccessRule in folderRules)
            {
                bool folderRuleResult = fileSystemAccessRule.IdentityReference == userIdentifier &&
                                        fileSystemAccessRule.FileSystemRights == NeededFileSystemRights &&
                                        fileSystemAccessRule.AccessControlType == accessControlType &&
                                        fileSystemAccessRule.InheritanceFlags == inheritanceFlags;
                
                if (folderRuleResult == true)
                {
                    Logger.Info($"{absolutePathFolder} exists with right settings.");
                    return true;
                }
            }
            
            Logger.Info($"{absolutePathFolder} does not exist or does not have right settings.");

            return false;
        }
    }
}
