using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.ExtensionMethods;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf.Mvvm;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.DpApi;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.Models;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.Models.Helper;
using Common.Logging;
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Xml;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.ViewModels
{
    internal class OrderStartKeyViewModel : ViewModel<StartKeyPageModel>
    {
        private static readonly ILog Logger = LogManager.GetLogger<OrderStartKeyViewModel>();
        private readonly IPlatformApiWrapper platformApiWrapper;
        private bool hasTriedToLoadOrderData;
        private OrderStartKeyContact orderStartKeyContact = new OrderStartKeyContact();

        public OrderStartKeyViewModel(StartKeyPageModel model, IPlatformApiWrapper platformApiWrapper, ConfigAssistMode applicationMode)
            : base(model)
        {
            this.platformApiWrapper = platformApiWrapper;
            this.OpenHyperLinkCommand = new RelayCommand(this.OpenHyperLinkCallback);
            this.IsXdPadMode = applicationMode.IsXdPadExcludingRecovery();
        }

        /// <summary>
        /// gets whether <see cref="OrderStartKeyContact"/> is empty
        /// </summary>
        public bool IsOrderStartKeyContactEmpty
        {
            get
            {
                return this.orderStartKeyContact.IsEmpty();
            }
        }

        /// <summary>
        /// gets whether <see cref="OrderStartKeyContact.Email"/> is available
        /// </summary>
        public bool IsOrderStartKeyEmailAvailable
        {
            get
            {
                return !string.IsNullOrWhiteSpace(this.OrderStartKeyEmail);
            }
        }

        /// <summary>
        /// gets whether <see cref="OrderStartKeyContact.Fax"/> is available
        /// </summary>
        public bool IsOrderStartKeyFaxAvailable
        {
            get
            {
                return !string.IsNullOrWhiteSpace(this.OrderStartKeyFax);
            }
        }

        /// <summary>
        /// gets whether <see cref="OrderStartKeyContact.Phone"/> is available
        /// </summary>
        public bool IsOrderStartKeyPhoneAvailable
        {
            get
            {
                return !string.IsNullOrWhiteSpace(this.OrderStartKeyPhone);
            }
        }

        /// <summary>
        /// gets whether <see cref="OrderStartKeyContact.Url"/> is available
        /// </summary>
        public bool IsOrderStartKeyUrlAvailable
        {
            get
            {
                return !string.IsNullOrWhiteSpace(this.OrderStartKeyUrl);
            }
        }

        /// <summary>
        /// gets whether the app runs in TAL/XDPad mode
        /// </summary>
        public bool IsXdPadMode { get; }

        /// <summary>
        /// gets the command for <see cref="OpenHyperLinkCallback"/>
        /// </summary>
        public ICommand OpenHyperLinkCommand { get; set; }

        /// <summary>
        /// gets text of <see cref="OrderStartKeyContact.AdditionalText"/>
        /// </summary>
        public string OrderStartKeyAdditionalText
        {
            get
            {
                return this.orderStartKeyContact.AdditionalText;
            }
        }

        /// <summary>
        /// gets the visibility of <see cref="OrderStartKeyAdditionalText"/> if not empty / whitespace; otherwise visibility of <see cref="Visibility.Collapsed"/>
        /// </summary>
        public Visibility OrderStartKeyAdditionalTextVisibility
        {
            get
            {
                return !string.IsNullOrWhiteSpace(this.OrderStartKeyAdditionalText) ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// gets text of <see cref="OrderStartKeyContact.Address"/>
        /// </summary>
        public string OrderStartKeyAddress
        {
            get
            {
                return this.orderStartKeyContact.Address;
            }
        }

        /// <summary>
        /// gets the visibility of <see cref="OrderStartKeyAddress"/> if not empty / whitespace; otherwise visibility of <see cref="Visibility.Collapsed"/>
        /// </summary>
        public Visibility OrderStartKeyAddressVisibility
        {
            get
            {
                return !string.IsNullOrWhiteSpace(this.OrderStartKeyAddress) ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// gets the <see cref="OrderStartKeyContact.CompanyName"/>
        /// </summary>
        public string OrderStartKeyCompany
        {
            get
            {
                return this.orderStartKeyContact.CompanyName;
            }
        }

        /// <summary>
        /// gets the visibility of <see cref="OrderStartKeyCompany"/> if not empty / whitespace; otherwise visibility of <see cref="Visibility.Collapsed"/>
        /// </summary>
        public Visibility OrderStartKeyCompanyVisibility
        {
            get
            {
                return !string.IsNullOrWhiteSpace(this.OrderStartKeyCompany) ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// gets text of <see cref="OrderStartKeyContact.Email"/>
        /// </summary>
        public string OrderStartKeyEmail
        {
            get
            {
                return this.orderStartKeyContact.Email;
            }
        }

        /// <summary>
        /// gets the visibility of <see cref="OrderStartKeyEmail"/> if not empty / whitespace; otherwise visibility of <see cref="Visibility.Collapsed"/>
        /// </summary>
        public Visibility OrderStartKeyEmailVisibility
        {
            get
            {
                return !string.IsNullOrWhiteSpace(this.OrderStartKeyEmail) ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// gets the <see cref="OrderStartKeyContact.Fax"/>
        /// </summary>
        public string OrderStartKeyFax
        {
            get
            {
                return this.orderStartKeyContact.Fax;
            }
        }

        /// <summary>
        /// gets the visibility of <see cref="OrderStartKeyFax"/> if not empty / whitespace; otherwise visibility of <see cref="Visibility.Collapsed"/>
        /// </summary>
        public Visibility OrderStartKeyFaxVisibility
        {
            get
            {
                return !string.IsNullOrWhiteSpace(this.OrderStartKeyFax) ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// gets <see cref="OrderStartKeyContact.Phone"/>
        /// </summary>
        public string OrderStartKeyPhone
        {
            get
            {
                return this.orderStartKeyContact.Phone;
            }
        }

        /// <summary>
        /// gets the visibility of <see cref="OrderStartKeyPhone"/> if not empty / whitespace; otherwise visibility of <see cref="Visibility.Collapsed"/>
        /// </summary>
        public Visibility OrderStartKeyPhoneVisibility
        {
            get
            {
                return !string.IsNullOrWhiteSpace(this.OrderStartKeyPhone) ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// gets the text of <see cref="OrderStartKeyContact.Url"/>
        /// </summary>
        public string OrderStartKeyUrl
        {
            get
            {
                return this.orderStartKeyContact.Url;
            }
        }

        /// <summary>
        /// gets the visibility of <see cref="OrderStartKeyUrl"/> if not empty / whitespace; otherwise visibility of <see cref="Visibility.Collapsed"/>
        /// </summary>
        public Visibility OrderStartKeyUrlVisibility
        {
            get
            {
                return !string.IsNullOrWhiteSpace(this.OrderStartKeyUrl) ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// displays last known order data
        /// </summary>
        public void Init()
        {
            if (!this.hasTriedToLoadOrderData)
            {
                // Executed in background because probably not already read when Controller VM already initialized
                _ = Task.Run(() => this.LoadOrderStartKeyOnce());
                this.hasTriedToLoadOrderData = true;
            }
            else
            {
                this.RefreshOrderData();
            }
        }

        private void LoadOrderStartKeyOnce()
        {
            if (this.IsXdPadMode)
            {
                try
                {
                    var countryIso = this.platformApiWrapper.GetCountryIso();
                    this.orderStartKeyContact = OrderStartKeyLoader.LoadContactData(countryIso, Properties.Settings.Default.StartKeyContactFilePath);
                }
                catch (XmlException exception)
                {
                    OrderStartKeyViewModel.Logger.Error($"Failed reading XML files for OrderStartKey dialogue. Cause: '{exception.Message}'");
                    OrderStartKeyViewModel.Logger.Debug($"StackTrace:{Environment.NewLine}{exception.StackTrace}");
                }
            }

            this.RefreshOrderData();
        }

        /// <summary>
        /// navigate to the service portal start key report - if the URL is not empty / whitespace
        /// </summary>
        private void OpenHyperLinkCallback()
        {
            var url = this.OrderStartKeyUrl;
            if (!string.IsNullOrWhiteSpace(url))
            {
                _ = Process.Start(new UriBuilder(url).Uri.AbsoluteUri);
            }
        }

        /// <summary>
        /// notify order start key data changed
        /// </summary>
        private void RefreshOrderData()
        {
            this.OnPropertyChanged(nameof(this.OrderStartKeyAdditionalText));
            this.OnPropertyChanged(nameof(this.OrderStartKeyAddress));
            this.OnPropertyChanged(nameof(this.OrderStartKeyCompany));
            this.OnPropertyChanged(nameof(this.OrderStartKeyEmail));
            this.OnPropertyChanged(nameof(this.OrderStartKeyFax));
            this.OnPropertyChanged(nameof(this.OrderStartKeyPhone));
            this.OnPropertyChanged(nameof(this.OrderStartKeyUrl));

            this.OnPropertyChanged(nameof(this.OrderStartKeyAdditionalTextVisibility));
            this.OnPropertyChanged(nameof(this.OrderStartKeyAddressVisibility));
            this.OnPropertyChanged(nameof(this.OrderStartKeyCompanyVisibility));
            this.OnPropertyChanged(nameof(this.OrderStartKeyEmailVisibility));
            this.OnPropertyChanged(nameof(this.OrderStartKeyFaxVisibility));
            this.OnPropertyChanged(nameof(this.OrderStartKeyPhoneVisibility));
            this.OnPropertyChanged(nameof(this.OrderStartKeyUrlVisibility));
            this.OnPropertyChanged(nameof(this.IsOrderStartKeyContactEmpty));
            this.OnPropertyChanged(nameof(this.IsOrderStartKeyEmailAvailable));
            this.OnPropertyChanged(nameof(this.IsOrderStartKeyFaxAvailable));
            this.OnPropertyChanged(nameof(this.IsOrderStartKeyPhoneAvailable));
            this.OnPropertyChanged(nameof(this.IsOrderStartKeyUrlAvailable));
        }
    }
}
