/*
 * Backs the proxy settings page by wrapping a ProxyPageModel, passing most properties straight
 * through to it and checking address and port with two ValidationValue objects. Change
 * notifications from the model and from both validators are raised again on this view model, so
 * bindings see one source. Init loads the model and then runs both validators with the
 * initialization flag set. Save runs them again, combines their results with checks for empty
 * fields and for credentials, and either throws or saves the model and sends a SysMon log entry.
 * Import checks the config against the Proxy tab before the model takes it, and Export returns the
 * model's own export.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.ViewModels
{
    using System.ComponentModel;
    using System.Security;
    using System.Text;
    using System.Windows.Controls;

    using Common.Logging;

    using Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration.Types;
    using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
    using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Validation;
    using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf.Mvvm;
    using Bririfen.Evlelix.TesterSetup.ConfigAssist.Localization;
    using Bririfen.Evlelix.TesterSetup.ConfigAssist.Logging;
    using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Config;
    using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Exceptions;
    using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Models;
    using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Types;
    using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Validators;

    public class ProxyPageViewModel
        : ViewModel<ProxyPageModel>, INetworkMvvm<ConfigNetworkProxy>
    {
        private static readonly ILog Logger = LogManager.GetLogger<ProxyPageViewModel>();

        public ProxyPageViewModel(ProxyPageModel model)
            : base(model)
        {
            // These subscriptions make any PropertyChanged from the model or from a validator
            // appear as a PropertyChanged from this view model under the same property name.
            this.Model.PropertyChanged += this.TriggerPropertyChanged;
            this.ValidationValueProxyAddress.PropertyChanged += this.TriggerPropertyChanged;
            this.ValidationValueProxyPort.PropertyChanged += this.TriggerPropertyChanged;
        }

        /// <summary>
        /// Validates the proxy address. Its IsValid is read later by CheckInputIsValid, so it must
        /// be validated again before that read to reflect the current text.
        /// </summary>
        public ValidationValue ValidationValueProxyAddress { get; } = new ValidationValue()
                                                                          {
                                                                              Name = nameof(ValidationValueProxyAddress),
                                                                              Validator = new ProxyAddressValidationRule()
                                                                          };

        public ValidationValue ValidationValueProxyPort { get; } = new ValidationValue()
                                                                       {
                                                                           Name = nameof(ValidationValueProxyPort),
                                                                           Validator = new ProxyPortValidationRule()
                                                                       };

        public string Address
        {
            get => this.Model.Address;
            set
            {
                // The new address is stored before it is validated, so the model keeps invalid
                // input and only the validator marks it.
                this.Model.Address = value;
                this.ValidationValueProxyAddress.ValidateString(value);
            }
        }

        public string AutoConfigUrl
        {
            get => this.Model.AutoConfigUrl;

            set => this.Model.AutoConfigUrl = value;
        }

        public bool AutoRecognizeSettings
        {
            get => this.Model.AutoRecognizeSettings;

            set => this.Model.AutoRecognizeSettings = value;
        }

        public bool Enabled
        {
            get => this.Model.Enabled;

            set
            {
                this.Model.Enabled = value;
                // When the proxy is disabled, both validators get an empty string and false as the
                // second argument. For example, with Enabled false and Address "proxy",
                // ValidateString("", false) is called. Once the proxy is enabled again, the stored
                // address and port are checked once more.
                this.ValidationValueProxyAddress.ValidateString(
                    this.Model.Enabled && !string.IsNullOrEmpty(this.Model.Address) ? this.Model.Address : string.Empty,
                    this.Model.Enabled);
                this.ValidationValueProxyPort.ValidateString(
                    this.Model.Enabled && !string.IsNullOrEmpty(this.Model.Port) ? this.Model.Port : string.Empty,
                    this.Model.Enabled);
            }
        }

        public string Override
        {
            get => this.Model.Override;

            set => this.Model.Override = value;
        }

        public SecureString Password
        {
            get => this.Model.Password;

            set => this.Model.Password = value;
        }

        public string Port
        {
            get => this.Model.Port;
            set
            {
                this.Model.Port = value;
                this.ValidationValueProxyPort.ValidateString(value);
            }
        }

        public bool RouteLocalAddresses
        {
            get => this.Model.RouteLocalAddresses;

            set => this.Model.RouteLocalAddresses = value;
        }

        public bool UseAutoConfig
        {
            get => this.Model.UseAutoConfig;

            set => this.Model.UseAutoConfig = value;
        }

        public string User
        {
            get => this.Model.User;

            set => this.Model.User = value;
        }

        public ConfigNetworkProxy Export()
        {
            return this.Model.Export();
        }

        public void Import(object config)
        {
            Logger.Trace("Import");
            // Checks the incoming config against the Proxy tab before it is handed to the model.
            ConfigurationImportValidationHelper.Validate(config, MainTabPageId.Proxy);
            this.Model.Import(config);
        }

        public void Init()
        {
            // The model is initialized first, so that the validation below sees the loaded address
            // and port and not the earlier values.
            this.Model.Init();
            this.RunValidationOfAllInputValues(true);
        }

        public void Save()
        {
            Logger.Trace("Save");
            // Validating again with the flag false refreshes both IsValid values, which
            // CheckInputIsValid reads next. Without this step, a result left over from Init could
            // be used.
            this.RunValidationOfAllInputValues(false);

            var validationResult = this.CheckInputIsValid();
            if (!validationResult.IsValid)
            {
                // The exception carries the Proxy tab title, all collected error lines joined into
                // one text, an empty string and the proxy input error code.
                throw new NetworkInputValidationException(
                    Resources.Network_Extended_Proxy_Tab,
                    validationResult.ErrorContent.ToString(),
                    string.Empty,
                    ErrorCode.Network_Proxy_Input_NotValid);
            }

            // The model is saved only when the check passes, and the SysMon log is sent only after
            // saving.
            this.Model.Save();

            this.LogSysMonProxyConfigure();
        }

        private ValidationResult CheckInputIsValid()
        {
            var validationResultText = new StringBuilder();

            // A disabled proxy adds no messages, so any address, port or credentials then pass the
            // check.
            if (this.Enabled)
            {
                // For each field at most one message is added: the empty message comes first, and
                // the invalid message is added only when the text is present but the validator
                // rejects it.
                if (string.IsNullOrEmpty(this.Address))
                {
                    validationResultText.AppendLine(Resources.Network_Validation_Error_Empty_Proxy_Address);
                }
                else if (!this.ValidationValueProxyAddress.IsValid)
                {
                    validationResultText.AppendLine(Resources.Network_Validation_Error_Invalid_Proxy_Address);
                }

                if (string.IsNullOrEmpty(this.Port))
                {
                    validationResultText.AppendLine(Resources.Network_Validation_Error_Empty_Proxy_Port);
                }
                else if (!this.ValidationValueProxyPort.IsValid)
                {
                    validationResultText.AppendLine(Resources.Network_Validation_Error_Invalid_Proxy_Port);
                }

                var passwordDecrypted = this.Password?.Decrypt();
                var passwordIsNotNull = !string.IsNullOrEmpty(passwordDecrypted);

                // Flags a password that has no user name. For example, User "" with password "abc"
                // adds the message, while User "" with no password adds nothing. The
                // non-short-circuit & evaluates both sides, which makes no difference here because
                // both are plain booleans.
                if (string.IsNullOrEmpty(this.User) & passwordIsNotNull)
                {
                    validationResultText.AppendLine(Resources.Network_Validation_Error_Empty_Proxy_User_KeyIsPresent);
                }
            }

            // Any collected message makes the result invalid, and the StringBuilder with every
            // line is passed on as the error content.
            if (!string.IsNullOrWhiteSpace(validationResultText.ToString()))
            {
                return new ValidationResult(false, validationResultText);
            }

            return ValidationResult.ValidResult;
        }

        private void LogSysMonProxyConfigure()
        {
            // Reports the current proxy modes. Authentication counts as used whenever User has
            // non-whitespace text, whether or not a password is set.
            SysMonLoggingHelper.SendSysMonLog(new SysMonLogParameters
                                                  {
                                                      Function = SysMonFunction.ProxyExtendedConfigure,
                                                      ProxyIsAutomaticDetection = this.Model.AutoRecognizeSettings,
                                                      ProxyIsUsingScript = this.Model.UseAutoConfig,
                                                      ProxyIsUsed = this.Model.Enabled,
                                                      ProxyIsAuthentificationUsed = !string.IsNullOrWhiteSpace(this.Model.User)
                                                  });
        }

        private void RunValidationOfAllInputValues(bool isInitialization)
        {
            // Unlike the Enabled setter, this passes the current address and port whether or not
            // the proxy is enabled.
            this.ValidationValueProxyAddress.ValidateString(this.Address, isInitialization);
            this.ValidationValueProxyPort.ValidateString(this.Port, isInitialization);
        }

        private void TriggerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Raises the change again under the original property name, so a binding to, for
            // example, Address updates when the model changes that property.
            this.OnPropertyChanged(e.PropertyName);
        }
    }
}
