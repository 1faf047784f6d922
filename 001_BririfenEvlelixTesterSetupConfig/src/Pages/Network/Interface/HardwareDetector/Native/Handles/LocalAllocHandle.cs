using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Interface.HardwareDetector.Native.Handles
{
    /// <summary>
    /// Non standard Handle type implemented to bubble exception from LocalAlloc.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    internal sealed class LocalAllocHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        private readonly uint _size;

        private LocalAllocHandle(uint size) : base(true)
        {
            _size = size;
        }

        /// <summary>
        /// Returns the byte size of the allocated memory
        /// </summary>
        public uint Size => _size;

        /// <summary>
        /// Allocates a new memory buffer using LocalAlloc.
        /// </summary>
        /// <remarks>
        /// The bufferSize is stored in the class and can be queried with <see cref="P:Size"/>... Very convenient for
        /// when calling native methods with string buffers. 
        /// </remarks>
        public static LocalAllocHandle Alloc(uint bufferSize)
        {
            var lh = new LocalAllocHandle(bufferSize);
            var buffer = Marshal.AllocHGlobal((int)bufferSize);
            lh.SetHandle(buffer);
            return lh;
        }

        public static LocalAllocHandle Alloc(int bufferSize)
        {
            return Alloc((uint)bufferSize);
        }


        protected override bool ReleaseHandle()
        {
            Marshal.FreeHGlobal(handle);
            return true;
        }
    }
}
