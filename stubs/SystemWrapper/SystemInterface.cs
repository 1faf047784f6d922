// Stand-in for the SystemWrapper library's interfaces (not served by any registry here): only the
// members that the project calls.
using System.Security.AccessControl;

namespace SystemInterface
{
    public interface IDateTime
    {
        string ToString(string format);
    }
}

namespace SystemInterface.IO
{
    using SystemInterface.Security.AccessControl;

    public interface IDirectory
    {
        bool Exists(string path);

        void CreateDirectory(string path);
    }

    public interface IDirectoryInfo
    {
        bool Exists { get; }

        void Create();

        IDirectorySecurity GetAccessControl();

        void SetAccessControl(IDirectorySecurity directorySecurity);
    }

    public interface IFile
    {
        bool Exists(string path);

        string ReadAllText(string path);
    }

    public interface IPath
    {
        string Combine(string path1, string path2);

        string GetDirectoryName(string path);
    }
}

namespace SystemInterface.Security.AccessControl
{
    public interface IDirectorySecurity
    {
        DirectorySecurity DirectorySecurityInstance { get; }
    }
}
