/*
 * Root XML object for a configuration, with one property per settings section. The Order values
 * write Version first, then Network, StartKey, Vci, OnlineUpdate, XdPad2Button and VehicleNetwork,
 * whatever the declaration order is, and no member uses Order 5. A section left null is omitted
 * from the XML.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration.Types
{
   /// <summary>
   /// With an empty namespace the root element is unqualified, and IsNullable = false means no
   /// xsi:nil root is written.
   /// </summary>
   [System.Serializable()]
   [System.ComponentModel.DesignerCategory()]
   [System.Xml.Serialization.XmlTypeAttribute(AnonymousType =true)]
   [System.Xml.Serialization.XmlRootAttribute(Namespace ="", IsNullable =false)]
   public class Config
   {

      [System.Xml.Serialization.XmlElementAttribute(Order = 1)]
      public ConfigNetwork Network
      {
         get;
         set;
      }

      [System.Xml.Serialization.XmlElementAttribute(Order = 4)]
      public ConfigOnlineUpdate OnlineUpdate
      {
         get;
         set;
      }

      [System.Xml.Serialization.XmlElementAttribute(Order = 2)]
      public ConfigStartKey StartKey
      {
         get;
         set;
      }

      [System.Xml.Serialization.XmlElementAttribute(Order = 3)]
      public ConfigVci Vci
      {
         get;
         set;
      }

      [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
      public ConfigVersion Version
      {
         get;
         set;
      }

      [System.Xml.Serialization.XmlElementAttribute(Order = 6)]
      public ConfigXdPad2Button XdPad2Button
      {
         get;
         set;
      }

      [System.Xml.Serialization.XmlElementAttribute(Order = 7)]
      public ConfigVehicleNetwork VehicleNetwork
      {
         get;
         set;
      }
   }

}
