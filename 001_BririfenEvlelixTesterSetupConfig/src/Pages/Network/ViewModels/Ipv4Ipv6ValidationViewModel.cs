namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.ViewModels
{
    using System.ComponentModel;
    using System.Windows.Controls;
    using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Validation;
    using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf.Mvvm;
    using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Validators;

    /// <summary>
    /// ViewModel for checking IPv4 and Ipv6 inputs.
    /// </summary>
    /// <typeparam name="TModel">Model type.</typeparam>
    public abstract class Ipv4Ipv6ValidationViewModel<TModel> : ViewModel
    {
        /// <summary>
        /// Gets the validation value alternative dns.
        /// </summary>
        /// <value>The validation value alternative dns.</value>
        public ValidationValue ValidationValueAlternativeDns { get; } = new ValidationValue { Name = nameof(ValidationValueAlternativeDns), Validator = new ProtocolIpv4AlternateDnsValidationRule() };

        /// <summary>
        /// Gets the validation value dns server.
        /// </summary>
        /// <value>The validation value dns server.</value>
        public ValidationValue ValidationValueDnsServer { get; } = new ValidationValue { Name = nameof(ValidationValueDnsServer), Validator = new ProtocolIpv4DnsServerValidationRule() };

        /// <summary>
        /// Gets the validation value gateway.
        /// </summary>
        /// <value>The validation value gateway.</value>
        public ValidationValue ValidationValueGateway { get; } = new ValidationValue { Name = nameof(ValidationValueGateway), Validator = new ProtocolIpv4GatewayValidationRule() };

        /// <summary>
        /// Gets the validation value ip.
        /// </summary>
        /// <value>The validation value ip.</value>
        public ValidationValue ValidationValueIp { get; } = new ValidationValue { Name = nameof(ValidationValueIp), Validator = new ProtocolIpv4IpValidationRule() };

        /// <summary>
        /// Gets the validation value subnetmask.
        /// </summary>
        /// <value>The validation value subnetmask.</value>
        public ValidationValue ValidationValueSubnetmask { get; } = new ValidationValue { Name = nameof(ValidationValueSubnetmask), Validator = new ProtocolIpv4SubnetmaskValidationRule() };

        /// <summary>
        /// Initializes a new instance of the <see cref="Ipv4Ipv6ValidationViewModel{TModel}"/> class.
        /// </summary>
        protected Ipv4Ipv6ValidationViewModel()
        {
            this.ValidationValueIp.PropertyChanged += this.TriggerPropertyChanged;
            this.ValidationValueSubnetmask.PropertyChanged += this.TriggerPropertyChanged;
            this.ValidationValueGateway.PropertyChanged += this.TriggerPropertyChanged;
            this.ValidationValueDnsServer.PropertyChanged += this.TriggerPropertyChanged;
            this.ValidationValueAlternativeDns.PropertyChanged += this.TriggerPropertyChanged;
        }

        /// <summary>
        /// Checks the input is valid.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>Validation result.</returns>
        public abstract ValidationResult CheckInputIsValid(TModel model);

        /// <summary>
        /// Triggers the property changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">Property changed event args.</param>
        protected void TriggerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.OnPropertyChanged(e.PropertyName);
        }
    }
}
