/*
 * Exposes one network connection's address, subnet, gateway and name server values as bindable
 * properties, each reading and writing whichever IPv4 or IPv6 block the settings' protocol
 * currently selects. Every setter writes through to that block and raises PropertyChanged only
 * when the value really differs. Derived types supply the Settings object, and it must be set
 * before any property is used, since every accessor goes through it.
 */
using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Types;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Models
{
    public abstract class BaseIpv4Ipv6Model : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Nothing in this class raises a notification when Settings or its Protocol changes, even
        /// though either one changes which block all the properties below read and write.
        /// </summary>
        public abstract SettingsIpv4Ipv6 Settings { get; set; }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        #region Encapsulated members

        public string AlternativeDns
        {
            get {
                return this.IpSettings.AlternativeDns;
            }
            set {
                // String equality here is ordinal and null-aware, so going from null to an empty
                // string still counts as a change and raises the event.
                if (this.IpSettings.AlternativeDns != value) {
                    this.IpSettings.AlternativeDns = value;
                    this.OnPropertyChanged("AlternativeDns");
                }
            }
        }

        public bool DnsAutomatic
        {
            get {
                return this.IpSettings.DnsAutomatic;
            }
            set {
                if (this.IpSettings.DnsAutomatic != value) {
                    this.IpSettings.DnsAutomatic = value;
                    this.OnPropertyChanged("DnsAutomatic");
                }
            }
        }

        public string DnsServer
        {
            get {
                return this.IpSettings.DnsServer;
            }
            set {
                if (this.IpSettings.DnsServer != value) {
                    this.IpSettings.DnsServer = value;
                    this.OnPropertyChanged("DnsServer");
                }
            }
        }

        public string Gateway
        {
            get {
                return this.IpSettings.Gateway;
            }
            set {
                if (this.IpSettings.Gateway != value) {
                    this.IpSettings.Gateway = value;
                    this.OnPropertyChanged("Gateway");
                }
            }
        }

        public string Ip
        {
            get {
                return this.IpSettings.Ip;
            }
            set {
                if (this.IpSettings.Ip != value) {
                    this.IpSettings.Ip = value;
                    this.OnPropertyChanged("Ip");
                }
            }
        }

        public bool IpAutomatic
        {
            get {
                return this.IpSettings.IpAutomatic;
            }
            set {
                if (this.IpSettings.IpAutomatic != value) {
                    this.IpSettings.IpAutomatic = value;
                    this.OnPropertyChanged("IpAutomatic");
                }
            }
        }

        public string Subnetmask
        {
            get {
                return this.IpSettings.Subnetmask;
            }
            set {
                if (this.IpSettings.Subnetmask != value) {
                    this.IpSettings.Subnetmask = value;
                    this.OnPropertyChanged("Subnetmask");
                }
            }
        }

        #endregion Encapsulated members

        protected virtual SettingsIp IpSettings { get {
                // Any protocol other than IPv4 maps to the Ipv6 block, so only an exact IPv4 value
                // selects Ipv4.
                return Settings.Protocol != InternetProtocol.Ipv4 ? Settings.Ipv6 : Settings.Ipv4;
            } 
            // The incoming values are copied into the currently selected block rather than
            // replacing it, going through the public setters so that each field that differs
            // raises its own notification; a null value fails on the first read.
            set {
                this.IpAutomatic      = value.IpAutomatic;
                this.Ip               = value.Ip;
                this.Subnetmask       = value.Subnetmask;
                this.Gateway          = value.Gateway;
                this.DnsAutomatic     = value.DnsAutomatic;
                this.DnsServer        = value.DnsServer;
                this.AlternativeDns   = value.AlternativeDns;
            } 
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // With no subscribers this does nothing; the names passed in must match the property
            // names exactly, or bound controls will not refresh.
            this.PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
