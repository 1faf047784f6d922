/*
 * Defines the XML-serializable settings sections that Config refers to, plus the separate
 * UserSettings root. Every section class except UserSettings and UserSettingsVersion gives each
 * element an explicit Order, and XmlSerializer writes the elements in that order rather than in
 * declaration order. Reference-typed members left null are omitted from the output, while bool,
 * int and uint members are always written. Sections nest by reference: ConfigNetwork holds local,
 * WiFi, proxy and WisAsra blocks, and the Ipv4 and Ipv6 types are reused by both
 * ConfigNetworkLocal and ConfigNetworkWifi.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration.Types
{
   [System.Serializable()]
   [System.ComponentModel.DesignerCategory()]
   [System.Xml.Serialization.XmlType(AnonymousType = true)]
   public class ConfigVehicleNetwork
   {
      /// <summary>
      /// Lan is written before Proxy. Either one may be null, and then it is simply missing from
      /// the XML.
      /// </summary>
      [System.Xml.Serialization.XmlElement(Order = 0)]
      public ConfigVehicleNetworkLan Lan { get; set; }

      [System.Xml.Serialization.XmlElement(Order = 1)]
      public ConfigVehicleNetworkProxy Proxy { get; set; }
   }

   [System.Serializable()]
   [System.ComponentModel.DesignerCategory()]
   [System.Xml.Serialization.XmlType(AnonymousType = true)]
   public class ConfigVehicleNetworkLan
   {
      /// <summary>
      /// The XML order is IpAutomatic, Ip, Subnetmask, Gateway, DnsAutomatic, DnsServer, so each
      /// automatic flag comes before the values it relates to. Flags and address strings are
      /// independent: nothing here clears Ip when IpAutomatic is true.
      /// </summary>
      [System.Xml.Serialization.XmlElement(Order = 4)]
      public bool DnsAutomatic { get; set; }

      [System.Xml.Serialization.XmlElement(Order = 5)]
      public string DnsServer { get; set; }

      [System.Xml.Serialization.XmlElement(Order = 3)]
      public string Gateway { get; set; }

      [System.Xml.Serialization.XmlElement(Order = 1)]
      public string Ip { get; set; }

      [System.Xml.Serialization.XmlElement(Order = 0)]
      public bool IpAutomatic { get; set; }

      [System.Xml.Serialization.XmlElement(Order = 2)]
      public string Subnetmask { get; set; }
   }

   [System.Serializable()]
   [System.ComponentModel.DesignerCategory()]
   [System.Xml.Serialization.XmlType(AnonymousType = true)]
   public class ConfigVehicleNetworkProxy
   {
      /// <summary>
      /// The XML order is IsEnabled, IsAutomatic, Address, Port, User, Password. Port is a string,
      /// so any text round-trips without a numeric check.
      /// </summary>
      [System.Xml.Serialization.XmlElement(Order = 0)]
      public bool IsEnabled { get; set; }

      [System.Xml.Serialization.XmlElement(Order = 1)]
      public bool IsAutomatic { get; set; }

      [System.Xml.Serialization.XmlElement(Order = 5)]
      public string Password { get; set; }

      [System.Xml.Serialization.XmlElement(Order = 3)]
      public string Port { get; set; }

      [System.Xml.Serialization.XmlElement(Order = 2)]
      public string Address { get; set; }

      [System.Xml.Serialization.XmlElement(Order = 4)]
      public string User { get; set; }
   }

   [System.Serializable()]
   [System.ComponentModel.DesignerCategory()]
   [System.Xml.Serialization.XmlType(AnonymousType = true)]
   public class ConfigXdPad2Button
   {
      /// <summary>
      /// Orders start at 1 here. XmlSerializer only uses their relative order, so Function1 is
      /// still the first element.
      /// </summary>
      [System.Xml.Serialization.XmlElement(Order = 1)]
      public string Function1 { get; set; }

      [System.Xml.Serialization.XmlElement(Order = 2)]
      public string Function2 { get; set; }
   }

   [System.Serializable()]
   [System.ComponentModel.DesignerCategory()]
   [System.Xml.Serialization.XmlType(AnonymousType = true)]
   public class ConfigNetwork
   {
      /// <summary>
      /// Elements appear as IsSetUpInExtendedMode, Wifi, Local, Proxy, WisAsra, even though the
      /// properties are declared in a different order.
      /// </summary>
      [System.Xml.Serialization.XmlElement(Order = 0)]
      public bool IsSetUpInExtendedMode { get; set; }

      [System.Xml.Serialization.XmlElement(Order = 2)]
      public ConfigNetworkLocal Local { get; set; }

      [System.Xml.Serialization.XmlElement(Order = 3)]
      public ConfigNetworkProxy Proxy { get; set; }

      [System.Xml.Serialization.XmlElement(Order = 1)]
      public ConfigNetworkWifi Wifi { get; set; }

      [System.Xml.Serialization.XmlElement(Order = 4)]
      public ConfigNetworkWisAsra WisAsra { get; set; }
   }

   [System.Serializable()]
   [System.ComponentModel.DesignerCategory()]
   [System.Xml.Serialization.XmlType(AnonymousType = true)]
   public class ConfigNetworkIpv4
   {
      /// <summary>
      /// Shared by ConfigNetworkLocal and ConfigNetworkWifi. The XML order is IpAutomatic, Ip,
      /// Subnetmask, Gateway, DnsAutomatic, DnsServer, AlternativeDns. All address values are plain
      /// strings, and this type checks none of their formats.
      /// </summary>
      [System.Xml.Serialization.XmlElement(Order = 6)]
      public string AlternativeDns { get; set; }

      [System.Xml.Serialization.XmlElement(Order = 4)]
      public bool DnsAutomatic { get; set; }

      [System.Xml.Serialization.XmlElement(Order = 5)]
      public string DnsServer { get; set; }

      [System.Xml.Serialization.XmlElement(Order = 3)]
      public string Gateway { get; set; }

      [System.Xml.Serialization.XmlElement(Order = 1)]
      public string Ip { get; set; }

      [System.Xml.Serialization.XmlElement(Order = 0)]
      public bool IpAutomatic { get; set; }

      [System.Xml.Serialization.XmlElement(Order = 2)]
      public string Subnetmask { get; set; }
   }

   [System.Serializable()]
   [System.ComponentModel.DesignerCategory()]
   [System.Xml.Serialization.XmlType(AnonymousType = true)]
   public class ConfigNetworkIpv6
   {
      [System.Xml.Serialization.XmlElement(Order = 6)]
      public string AlternativeDns { get; set; }

      [System.Xml.Serialization.XmlElement(Order = 4)]
      public bool DnsAutomatic { get; set; }

      [System.Xml.Serialization.XmlElement(Order = 5)]
      public string DnsServer { get; set; }

      [System.Xml.Serialization.XmlElement(Order = 3)]
      public string Gateway { get; set; }

      [System.Xml.Serialization.XmlElement(Order = 1)]
      public string Ip { get; set; }

      [System.Xml.Serialization.XmlElement(Order = 0)]
      public bool IpAutomatic { get; set; }

      /// <summary>
      /// Takes the Order 2 slot that Subnetmask holds in ConfigNetworkIpv4, so this is the only
      /// element in which the two types differ. It is stored as text, not as a number.
      /// </summary>
      [System.Xml.Serialization.XmlElement(Order = 2)]
      public string SubnetPrefixLength { get; set; }
   }

   [System.Serializable()]
   [System.ComponentModel.DesignerCategory()]
   [System.Xml.Serialization.XmlType(AnonymousType = true)]
   public class ConfigNetworkLocal
   {
      /// <summary>
      /// Both the Ipv4 and Ipv6 blocks are serialized whenever they are set, whatever IsIpv4 says;
      /// the flag is just another element.
      /// </summary>
      [System.Xml.Serialization.XmlElement(Order = 2)]
      public ConfigNetworkIpv4 Ipv4 { get; set; }

      [System.Xml.Serialization.XmlElement(Order = 3)]
      public ConfigNetworkIpv6 Ipv6 { get; set; }

      [System.Xml.Serialization.XmlElement(Order = 1)]
      public bool IsIpv4 { get; set; }

      [System.Xml.Serialization.XmlElement(Order = 0)]
      public string Mac { get; set; }
   }

   [System.Serializable()]
   [System.ComponentModel.DesignerCategory()]
   [System.Xml.Serialization.XmlType(AnonymousType = true)]
   public class ConfigNetworkProxy
   {
      /// <summary>
      /// The XML order is AutoSettingsEnabled, AutoScriptEnabled, AutoScript, UseProxyForLocal,
      /// ProxyAddress, Port, User, Password, BypassProxy, Exceptions. Exceptions is a single
      /// string, so any list format inside it is up to the code that reads it.
      /// </summary>
      [System.Xml.Serialization.XmlElement(Order = 2)]
      public string AutoScript { get; set; }

      [System.Xml.Serialization.XmlElement(Order = 1)]
      public bool AutoScriptEnabled { get; set; }

      [System.Xml.Serialization.XmlElement(Order = 0)]
      public bool AutoSettingsEnabled { get; set; }

      [System.Xml.Serialization.XmlElement(Order = 8)]
      public bool BypassProxy { get; set; }

      [System.Xml.Serialization.XmlElement(Order = 9)]
      public string Exceptions { get; set; }

      [System.Xml.Serialization.XmlElement(Order = 7)]
      public string Password { get; set; }

      [System.Xml.Serialization.XmlElement(Order = 5)]
      public string Port { get; set; }

      [System.Xml.Serialization.XmlElement(Order = 4)]
      public string ProxyAddress { get; set; }

      [System.Xml.Serialization.XmlElement(Order = 3)]
      public bool UseProxyForLocal { get; set; }

      [System.Xml.Serialization.XmlElement(Order = 6)]
      public string User { get; set; }
   }

   [System.Serializable()]
   [System.ComponentModel.DesignerCategory()]
   [System.Xml.Serialization.XmlType(AnonymousType = true)]
   public class ConfigNetworkWifi
   {
      /// <summary>
      /// The Order values put Ssid, Password and Mac first, and the Ipv4, Ipv6 and WlanProfiles
      /// blocks last.
      /// </summary>
      [System.Xml.Serialization.XmlElement(Order = 3)]
      public string Encryption { get; set; }

      [System.Xml.Serialization.XmlElement(Order = 9)]
      public ConfigNetworkIpv4 Ipv4 { get; set; }

      [System.Xml.Serialization.XmlElement(Order = 10)]
      public ConfigNetworkIpv6 Ipv6 { get; set; }

      [System.Xml.Serialization.XmlElement(Order = 7)]
      public bool IsConnected { get; set; }

      [System.Xml.Serialization.XmlElement(Order = 6)]
      public bool IsIpv4 { get; set; }

      [System.Xml.Serialization.XmlElement(Order = 8)]
      public bool IsSetUpManually { get; set; }

      [System.Xml.Serialization.XmlElement(Order = 5)]
      public string KeyFormat { get; set; }

      [System.Xml.Serialization.XmlElement(Order = 4)]
      public string KeyType { get; set; }

      [System.Xml.Serialization.XmlElement(Order = 2)]
      public string Mac { get; set; }

      [System.Xml.Serialization.XmlElement(Order = 1)]
      public string Password { get; set; }

      [System.Xml.Serialization.XmlElement(Order = 0)]
      public string Ssid { get; set; }

      /// <summary>
      /// XmlArray writes a WlanProfiles wrapper element with one child per entry, named after the
      /// item type by default. A null list writes no wrapper.
      /// </summary>
      [System.Xml.Serialization.XmlArray(Order = 11)]
      public System.Collections.Generic.List<ConfigNetworkWlanProfile> WlanProfiles { get; set; }
   }

   [System.Serializable()]
   [System.ComponentModel.DesignerCategory()]
   [System.Xml.Serialization.XmlType(AnonymousType = true)]
   public class ConfigNetworkWlanProfile
   {
      [System.Xml.Serialization.XmlElement(Order = 1)]
      public string Base64String { get; set; }

      /// <summary>
      /// Name is written before Base64String, the reverse of the declaration order.
      /// </summary>
      [System.Xml.Serialization.XmlElement(Order = 0)]
      public string Name { get; set; }
   }

   [System.Serializable()]
   [System.ComponentModel.DesignerCategory()]
   [System.Xml.Serialization.XmlType(AnonymousType = true)]
   public class ConfigNetworkWisAsra
   {
      /// <summary>
      /// Port and SelectedIndex are int, so they stay 0 when their element is missing on import,
      /// and non-numeric element text makes deserialization fail.
      /// </summary>
      [System.Xml.Serialization.XmlElement(Order = 2)]
      public bool IsProxyBypass { get; set; }

      [System.Xml.Serialization.XmlElement(Order = 1)]
      public int Port { get; set; }

      [System.Xml.Serialization.XmlElement(Order = 3)]
      public int SelectedIndex { get; set; }

      [System.Xml.Serialization.XmlElement(Order = 0)]
      public string Url { get; set; }
   }

   [System.Serializable()]
   [System.ComponentModel.DesignerCategory()]
   [System.Xml.Serialization.XmlType(AnonymousType = true)]
   public class ConfigOnlineUpdate
   {
      /// <summary>
      /// The XML order is OnlineUpdateEnabled, AutoUpdateServerSearch, ServerUrl, AutoOnlineUpdate,
      /// StoredRdsIp. UserSettings has its own StoredRdsIp, and nothing in these types links the
      /// two.
      /// </summary>
      [System.Xml.Serialization.XmlElement(Order = 3)]
      public bool AutoOnlineUpdate { get; set; }

      [System.Xml.Serialization.XmlElement(Order = 1)]
      public bool AutoUpdateServerSearch { get; set; }

      [System.Xml.Serialization.XmlElement(Order = 0)]
      public bool OnlineUpdateEnabled { get; set; }

      [System.Xml.Serialization.XmlElement(Order = 2)]
      public string ServerUrl { get; set; }

      [System.Xml.Serialization.XmlElement(Order = 4)]
      public string StoredRdsIp { get; set; }
   }

   [System.Serializable()]
   [System.ComponentModel.DesignerCategory()]
   [System.Xml.Serialization.XmlType(AnonymousType = true)]
   public class ConfigStartKey
   {
      /// <summary>
      /// The XML order is Key, HardwareId, AppId, the reverse of the declaration order.
      /// </summary>
      [System.Xml.Serialization.XmlElement(Order = 2)]
      public string AppId { get; set; }

      [System.Xml.Serialization.XmlElement(Order = 1)]
      public string HardwareId { get; set; }

      [System.Xml.Serialization.XmlElement(Order = 0)]
      public string Key { get; set; }
   }

   [System.Serializable()]
   [System.ComponentModel.DesignerCategory()]
   [System.Xml.Serialization.XmlType(AnonymousType = true)]
   public class ConfigVci
   {
      /// <summary>
      /// SerialNumber, VciInterface and Type are uint, so a negative or non-numeric value in
      /// imported XML fails deserialization. The XML order is SerialNumber, VciInterface, Type,
      /// Name, HardwareId.
      /// </summary>
      [System.Xml.Serialization.XmlElement(Order = 4)]
      public string HardwareId { get; set; }

      [System.Xml.Serialization.XmlElement(Order = 3)]
      public string Name { get; set; }

      [System.Xml.Serialization.XmlElement(Order = 0)]
      public uint SerialNumber { get; set; }

      [System.Xml.Serialization.XmlElement(Order = 2)]
      public uint Type { get; set; }

      [System.Xml.Serialization.XmlElement(Order = 1)]
      public uint VciInterface { get; set; }
   }

   [System.Serializable()]
   [System.ComponentModel.DesignerCategory()]
   [System.Xml.Serialization.XmlType(AnonymousType = true)]
   public class ConfigVersion
   {
      /// <summary>
      /// Stored as a plain int, so any integer round-trips, including values no enum member
      /// defines. It is written after ApplicationName and ApplicationVersion.
      /// </summary>
      [System.Xml.Serialization.XmlElement(Order = 2)]
      public int ApplicationMode { get; set; }

      [System.Xml.Serialization.XmlElement(Order = 0)]
      public string ApplicationName { get; set; }

      [System.Xml.Serialization.XmlElement(Order = 1)]
      public string ApplicationVersion { get; set; }
   }

   /// <summary>
   /// A separate XML root from Config. Its members carry no Order, so attributes do not fix the
   /// element order.
   /// </summary>
   [System.Serializable()]
   [System.ComponentModel.DesignerCategory()]
   [System.Xml.Serialization.XmlType(AnonymousType = true)]
   [System.Xml.Serialization.XmlRoot(Namespace = "", IsNullable = false)]
   public class UserSettings
   {
      /// <summary>
      /// All of these flags are false on a new instance, and they stay false when their element is
      /// missing on load.
      /// </summary>
      public bool IsAlwaysAllowedToSkipAirplaneModeMessageBox { get; set; }

      public bool IsAlwaysAllowedToSkipImportMessageBox { get; set; }

      public bool IsAlwaysAllowedToSkipNetworkOnlineUpdate { get; set; }

      public bool IsAlwaysAllowedToSkipStartKeyVci { get; set; }

      public bool IsConfigCompleted { get; set; }

      public bool IsConfiguredWell { get; set; }

      public bool IsCongratulationsMessageBoxShown { get; set; }

      public string StoredRdsIp { get; set; }

      /// <summary>
      /// UserSettingsVersion has the same three fields as ConfigVersion, but without Order
      /// attributes.
      /// </summary>
      public UserSettingsVersion Version { get; set; }
   }

   [System.Serializable()]
   [System.ComponentModel.DesignerCategory()]
   [System.Xml.Serialization.XmlType(AnonymousType = true)]
   public class UserSettingsVersion
   {
      public string ApplicationName { get; set; }

      public string ApplicationVersion { get; set; }

      public int ApplicationMode { get; set; }
   }
}
