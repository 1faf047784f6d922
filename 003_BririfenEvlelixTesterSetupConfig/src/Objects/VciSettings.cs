/*
 * Holds one vehicle interface's name, serial number, type and interface code as read-only values
 * that compare by content. Two instances with equal fields are equal and hash alike. The
 * parameterless constructor gives an empty name and zeros.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssistServiceExtension.Objects
{
    using System;

    internal class VciSettings : IEquatable<VciSettings>
    {
        public VciSettings(string name, uint serialNumber, uint type, uint vciInterface)
        {
            Name = name;
            SerialNumber = serialNumber;
            Type = type;
            VciInterface = vciInterface;
        }

        public VciSettings() : this(string.Empty, 0, 0, 0)
        {
        }

        public string Name { get; }

        public uint SerialNumber { get; }

        public uint Type { get; }

        public uint VciInterface { get; }

        public override bool Equals(object obj)
        {
            return Equals(obj as VciSettings);
        }

        public bool Equals(VciSettings other)
        {
            // A null argument returns false. The name comparison is ordinal and case-sensitive, so
            // names that differ only in letter case are unequal.
            return other != null &&
                   other.Name == Name &&
                   other.SerialNumber == SerialNumber &&
                   other.Type == Type &&
                   other.VciInterface == VciInterface;
        }

        public override int GetHashCode()
        {
            // Starts from the FNV offset basis and multiplies by the FNV prime before adding each
            // field. Unchecked lets the product wrap around instead of throwing.
            var hashCode = unchecked((int)2166136261);

            // When Name is null the nullable sum is null, and the coalesce sets the running hash
            // to 0. The later fields are then mixed into 0 instead of into the offset basis.
            hashCode = unchecked((hashCode * 16777619) + Name?.GetHashCode()) ?? 0;
            hashCode = unchecked((hashCode * 16777619) + SerialNumber.GetHashCode());
            hashCode = unchecked((hashCode * 16777619) + Type.GetHashCode());
            hashCode = unchecked((hashCode * 16777619) + VciInterface.GetHashCode());

            return hashCode;
        }
    }
}
