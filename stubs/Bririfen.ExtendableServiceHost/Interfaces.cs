// Stand-in for the extendable service host's interfaces: what an extension tells the host.
using System;

namespace Bririfen.ExtendableServiceHost.Core.Interfaces
{
    public interface IExtensionInfo
    {
        Guid ExtensionId { get; }
    }

    public interface IExtendService
    {
        IExtensionInfo ExtensionInfo { get; }

        Type ImplementedContract { get; }

        Type ServiceType { get; }
    }
}
