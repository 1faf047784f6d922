// Stand-in for the SystemWrapper library's wraps (not served by any registry here): each member
// delegates to System.IO and System.Security.AccessControl.
using System.IO;
using System.Security.AccessControl;
using SystemInterface.IO;
using SystemInterface.Security.AccessControl;

namespace SystemWrapper.IO
{
    public class DirectoryInfoWrap : IDirectoryInfo
    {
        private readonly DirectoryInfo directoryInfo;

        public DirectoryInfoWrap(string path)
        {
            directoryInfo = new DirectoryInfo(path);
        }

        public bool Exists => directoryInfo.Exists;

        public void Create() => directoryInfo.Create();

        public IDirectorySecurity GetAccessControl() => new Security.AccessControl.DirectorySecurityWrap(directoryInfo.GetAccessControl());

        public void SetAccessControl(IDirectorySecurity directorySecurity) => directoryInfo.SetAccessControl(directorySecurity.DirectorySecurityInstance);

        public override string ToString() => directoryInfo.ToString();
    }

    public class DirectoryWrap : IDirectory
    {
        public bool Exists(string path) => Directory.Exists(path);

        public void CreateDirectory(string path) => Directory.CreateDirectory(path);
    }

    public class FileWrap : IFile
    {
        public bool Exists(string path) => File.Exists(path);

        public string ReadAllText(string path) => File.ReadAllText(path);
    }

    public class PathWrap : IPath
    {
        public string Combine(string path1, string path2) => Path.Combine(path1, path2);

        public string GetDirectoryName(string path) => Path.GetDirectoryName(path);
    }
}

namespace SystemWrapper.Security.AccessControl
{
    public class DirectorySecurityWrap : IDirectorySecurity
    {
        public DirectorySecurityWrap(DirectorySecurity directorySecurity)
        {
            DirectorySecurityInstance = directorySecurity;
        }

        public DirectorySecurity DirectorySecurityInstance { get; }
    }
}
