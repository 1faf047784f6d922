/*
 * Supplies the data for a tester information page and its popups. At construction it decides which
 * of two content areas is visible. It also builds a lookup from each TesterInformationId to a
 * title, a circle title, a content text and an icon URI. OpenCommand copies the looked-up values
 * into the bindable properties and then passes this same view model to the message box service, so
 * the popup reads whatever values were set last. CloseCommand asks the given message box to close,
 * and OpenNewsLinkCommand runs the configured news link through ExecutableFileHelper.
 */
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.ExtensionMethods;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf.Mvvm;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Localization;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.TesterInformation.Helper;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.TesterInformation.Types;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Properties;
using Bririfen.Evlelix.TesterSetup.ConfigAssistServiceComponents.Helpers;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Common.Logging;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.TesterInformation
{
    internal class TesterInformationViewModel : ViewModel
    {
        /// <summary>
        /// The root URI which determines the default absolute image path for the popup icon.
        /// </summary>
        private const string ImageFilePath = "pack://application:,,,/Assets/Pages/TesterInformation/";

        /// <summary>
        /// Each icon URI is the pack root above plus a fixed file name; both Networking entries
        /// share the same icon.
        /// </summary>
        private static readonly string ImageFileNameComponents = $"{ImageFilePath}komponenten.svg";

        private static readonly string ImageFileNameFirstTimeUse = $"{ImageFilePath}erstinbetriebnahme.svg";

        private static readonly string ImageFileNameInput = $"{ImageFilePath}bedienung.svg";

        private static readonly string ImageFileNameMetrology = $"{ImageFilePath}messtechnik.svg";

        private static readonly string ImageFileNameNetworking = $"{ImageFilePath}vernetzung.svg";

        private static readonly string ImageFileNameOnlineUpdate = $"{ImageFilePath}onlineupdate.svg";

        private static readonly string ImageFileNameStartKey = $"{ImageFilePath}startkey.svg";

        private static readonly string ImageFileNameVci = $"{ImageFilePath}xentryvci.svg";

        private static readonly string ImageFileNameZeroTimeUpdate = $"{ImageFilePath}zerotimeupdate.svg";

        private static readonly ILog Logger = LogManager.GetLogger<TesterInformationViewModel>();

        /// <summary>
        /// Read from settings once when the type is initialized, so every instance runs the same
        /// link and a later settings change in the same process is not picked up.
        /// </summary>
        private static readonly string NewsLink = Settings.Default.TesterInformationNewsLink;

        /// <summary>
        /// True only for ConfigAssistMode.XdPad2WithXdVci. When set, the Components, Metrology,
        /// ZeroTimeUpdate, Input and Networking popups use their _Kit4 content texts instead of the
        /// plain ones.
        /// </summary>
        private readonly bool isKit4;

        /// <summary>
        /// Item1 is the popup title, Item2 the circle title, Item3 the raw content text and Item4
        /// the icon URI, in the order SetValues reads them.
        /// </summary>
        private readonly Dictionary<TesterInformationId, System.Tuple<string, string, string, string>> popupData;

        public TesterInformationViewModel(IMessageBoxService messageBoxService, ConfigAssistMode applicationMode)
        {
            MessageBoxService = messageBoxService;
            ApplicationMode = applicationMode;

            // Must be assigned before CreatePopupData runs, because the dictionary picks its Kit4
            // texts while it is being built. In the other order, isKit4 would still hold its
            // default false and the plain texts would always be stored.
            isKit4 = applicationMode == ConfigAssistMode.XdPad2WithXdVci;

            // The resource strings are read here once and stored, so the popups keep the texts of
            // the culture in effect when this view model was created.
            popupData = CreatePopupData();

            OpenNewsLinkCommand = new RelayCommand(this.OpenNewsLink);
            // The command parameter is the topic id bound in the view; it is passed straight to
            // OpenCallback.
            OpenCommand = new RelayCommand<TesterInformationId>(
                (TesterInformationId messageBoxId) => OpenCallback(messageBoxId));

            CloseCommand = new RelayCommand<MessageBoxControl>(
                (MessageBoxControl messageBox) => CloseCallback(messageBox));

            // Exactly one of the two content areas is made visible. Both properties are get-only,
            // so this choice is fixed for the view model's lifetime.
            if (applicationMode.IsXdPadExcludingRecovery())
            {
                ContentXdPadVisibility = Visibility.Visible;
            }
            else
            {
                ContentOpenShellVisibility = Visibility.Visible;
            }
        }

        public ConfigAssistMode ApplicationMode { get; }

        public string CircleTitle { get; set; }

        public ICommand CloseCommand { get; }

        public string IconFilePath { get; set; }

        public IMessageBoxService MessageBoxService { get; }

        public ICommand OpenCommand { get; }

        public ICommand OpenNewsLinkCommand { get; set; }

        public ContentControl PopupContent { get; set; }

        public string PopupTitle { get; set; }

        public Visibility ContentOpenShellVisibility { get; } = Visibility.Collapsed;

        public Visibility ContentXdPadVisibility { get; } = Visibility.Collapsed;

        /// <summary>
        /// Closes the popup passed as the command parameter; this view model keeps no reference of
        /// its own to an open popup.
        /// </summary>
        private void CloseCallback(MessageBoxControl messageBox)
        {
            messageBox.RequestClose();
        }

        /// <summary>
        /// Builds the ten topic entries. NetworkingOpenShell reuses the Networking title, circle
        /// title and icon but has its own content. StartKey, OnlineUpdate, NetworkingOpenShell, Vci
        /// and FirstTimeUse have no Kit4 variant, so their content is the same in every mode.
        /// </summary>
        private Dictionary<TesterInformationId, System.Tuple<string, string, string, string>> CreatePopupData()
        {
            return new Dictionary<TesterInformationId, System.Tuple<string, string, string, string>>
            {
                {
                    TesterInformationId.Components,
                    System.Tuple.Create(
                        Resources.TesterInformation_TitleComponents,
                        Resources.TesterInformation_CircleTitleComponents,
                        isKit4
                            ? Resources.TesterInformation_PopupContentComponents_Kit4
                            : Resources.TesterInformation_PopupContentComponents,
                        ImageFileNameComponents)
                },

                {
                    TesterInformationId.StartKey,
                    System.Tuple.Create(
                        Resources.TesterInformation_TitleStartKey,
                        Resources.TesterInformation_CircleTitleStartKey,
                        Resources.TesterInformation_PopupContentStartKey,
                        ImageFileNameStartKey)
                },

                {
                    TesterInformationId.Metrology,
                    System.Tuple.Create(
                        Resources.TesterInformation_TitleMetrology,
                        Resources.TesterInformation_CircleTitleMetrology,
                        isKit4
                            ? Resources.TesterInformation_PopupContentMetrology_Kit4
                            : Resources.TesterInformation_PopupContentMetrology,
                        ImageFileNameMetrology)
                },

                {
                    TesterInformationId.ZeroTimeUpdate,
                    System.Tuple.Create(
                        Resources.TesterInformation_TitleZeroTimeUpdate,
                        Resources.TesterInformation_CircleTitleZeroTimeUpdate,
                        isKit4
                            ? Resources.TesterInformation_PopupContentZeroTimeUpdate_Kit4
                            : Resources.TesterInformation_PopupContentZeroTimeUpdate,
                        ImageFileNameZeroTimeUpdate)
                },

                {
                    TesterInformationId.OnlineUpdate,
                    System.Tuple.Create(
                        Resources.TesterInformation_TitleOnlineUpdate,
                        Resources.TesterInformation_CircleTitleOnlineUpdate,
                        Resources.TesterInformation_PopupContentOnlineUpdate,
                        ImageFileNameOnlineUpdate)
                },

                {
                    TesterInformationId.Input,
                    System.Tuple.Create(
                        Resources.TesterInformation_TitleInput,
                        Resources.TesterInformation_CircleTitleInput,
                        isKit4
                            ? Resources.TesterInformation_PopupContentInput_Kit4
                            : Resources.TesterInformation_PopupContentInput,
                        ImageFileNameInput)
                },

                {
                    TesterInformationId.Networking,
                    System.Tuple.Create(
                        Resources.TesterInformation_TitleNetworking,
                        Resources.TesterInformation_CircleTitleNetworking,
                        isKit4
                            ? Resources.TesterInformation_PopupContentNetworking_Kit4
                            : Resources.TesterInformation_PopupContentNetworking,
                        ImageFileNameNetworking)
                },

                {
                    TesterInformationId.NetworkingOpenShell,
                    System.Tuple.Create(
                        Resources.TesterInformation_TitleNetworking,
                        Resources.TesterInformation_CircleTitleNetworking,
                        Resources.TesterInformation_PopupContentNetworkingOpenShell,
                        ImageFileNameNetworking)
                },

                {
                    TesterInformationId.Vci,
                    System.Tuple.Create(
                        Resources.TesterInformation_TitleVci,
                        Resources.TesterInformation_CircleTitleVci,
                        Resources.TesterInformation_PopupContentVci,
                        ImageFileNameVci)
                },

                {
                    TesterInformationId.FirstTimeUse,
                    System.Tuple.Create(
                        Resources.TesterInformation_TitleFirstTimeUse,
                        Resources.TesterInformation_CircleTitleFirstTimeUse,
                        Resources.TesterInformation_PopupContentFirstTimeUse,
                        ImageFileNameFirstTimeUse)
                }
            };
        }

        /// <summary>
        /// SetValues must run first, because the message box service receives this view model
        /// itself and the popup shows the values set here. Without it, the popup would still show
        /// the previously opened topic.
        /// </summary>
        private void OpenCallback(TesterInformationId messageBoxId)
        {
            SetValues(messageBoxId);
            MessageBoxService.ShowTesterInformationInfo(this);
        }

        private void OpenNewsLink()
        {
            // The configured link is passed as FilePath with IsCommand set, the same way
            // TipsAndTricks hands plain links to ExecutableFileHelper.
            ExecutableFileHelper.RunExecutableFile(new ExecutableFileHelperOptions { FilePath = NewsLink, IsCommand = true });
        }

        private void SetContent(string content)
        {
            // A new ContentControl wrapping the result of
            // ContentControlHelper.FillRichTextBoxWithList is created on each call. The change is
            // then announced explicitly so that bindings to PopupContent refresh.
            PopupContent = new ContentControl
            {
                Content = ContentControlHelper.FillRichTextBoxWithList(content)
            };
            OnPropertyChanged(nameof(PopupContent));
        }

        private void SetValues(TesterInformationId messageBoxId)
        {
            // An id with no entry in popupData is logged, and the title, circle title, content and
            // icon path are all cleared to empty. The popup then shows empty values rather than
            // the previous topic's.
            if (popupData.ContainsKey(messageBoxId))
            {
                PopupTitle = popupData[messageBoxId].Item1;
                CircleTitle = popupData[messageBoxId].Item2;
                SetContent(popupData[messageBoxId].Item3);
                IconFilePath = popupData[messageBoxId].Item4;
            }
            else
            {
                Logger.Error(string.Format("The selected TesterInformation Id is invalid: {0}", messageBoxId));
                PopupTitle = string.Empty;
                CircleTitle = string.Empty;
                SetContent(string.Empty);
                IconFilePath = string.Empty;
            }
        }
    }
}
