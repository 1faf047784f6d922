using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Common.Logging;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf.Mvvm;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.OperatingSystem.SupportTool;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.CustomControls;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Localization;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Connections.Custom;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.FinalOverview;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.CustomControls.MessageBox;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.SupplyOverview.Custom;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.TesterInformation.Custom;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Vci.Custom;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox
{
    public class MessageBoxService : IMessageBoxService
    {
        #region Fields

        /// <summary>
        /// Folder path for colored message box button icons.
        /// </summary>
        private const string ButtonIconFolder = "pack://application:,,,/Assets/Icons/";

        /// <summary>
        /// Local message box cancel button icon path.
        /// </summary>
        private static readonly string ButtonIconCancelPath = 
            $"{ButtonIconFolder}btn_cancel.svg";

        /// <summary>
        /// Local message box change button icon path.
        /// </summary>
        private static readonly string ButtonIconEditPath = 
            $"{ButtonIconFolder}btn_editpen.svg";

        /// <summary>
        /// Local message box next button icon path.
        /// </summary>
        private static readonly string ButtonIconNextPath = 
            $"{ButtonIconFolder}btn_next.svg";

        /// <summary>
        /// Local message box skip button icon path.
        /// </summary>
        private static readonly string ButtonIconSkipPath = 
            $"{ButtonIconFolder}btn_skip.svg";

        /// <summary>
        /// Local message box vci recover button icon path.
        /// </summary>
        private static readonly string ButtonIconVciRecoverPath = 
            $"{ButtonIconFolder}btn_recover.svg";

        /// <summary>
        /// Local message box support button icon path.
        /// </summary>
        private static readonly string ButtonIconSupportPath = 
            $"{ButtonIconFolder}btn_support.svg";

        /// <summary>
        /// Logger for current class.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger<MessageBoxService>();

        /// <summary>
        /// The mediator instance.
        /// </summary>
        private readonly IMediator<MediatorMessage> mediator;

        /// <summary>
        /// The support tool handling instance.
        /// </summary>
        private readonly ISupportToolHandling supportToolHandling;

        /// <summary>
        /// The user settings service instance.
        /// </summary>
        private readonly IUserSettingsService userSettingsService;

        #endregion

        #region Constructors

        public MessageBoxService(IMediator<MediatorMessage> mediator, IUserSettingsService userSettingsService, ISupportToolHandling supportToolHandling)
        {
            this.mediator = mediator;
            this.userSettingsService = userSettingsService;
            this.supportToolHandling = supportToolHandling;
        }

        #endregion

        #region Events

        /// <summary>
        /// The event that is raised when the message box fullscreen video is to be shown.
        /// </summary>
        public event EventHandler<EventArgs> OnFullscreenVideo;

        /// <summary>
        /// The event that is raised when a new message box is to be shown.
        /// </summary>
        public event EventHandler<MessageBoxEventArgs> OnNewMessageBox;

        #endregion

        #region Public Methods

        /// <summary>
        /// Closes all active wait massages.
        /// </summary>
        public void CloseWaitMessage()
        {
            this.mediator.NotifyColleagues(MediatorMessage.CloseWaitMessage);
        }

        /// <summary>
        /// Shows the buttons information messagebox.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        public void ShowButtonsInfo(ViewModel viewModel)
        {
            MessageBoxEventArgs NewArgs()
            {
                return new MessageBoxEventArgs
                {
                    View = new ButtonsMessageBox(),
                    ViewModel = viewModel,
                    ShowWaitBackground = false,
                };
            }

            this.ShowMessageBox(NewArgs);
        }

        /// <summary>
        /// Displays the Congratulations info box.
        /// </summary>
        public void ShowCongratulationsInfo()
        {
            MessageBoxEventArgs NewArgs()
            {
                return new MessageBoxEventArgs
                {
                    View = new CongratulationsMessageBox(),
                    ShowWaitBackground = false,
                };
            }

            this.ShowMessageBox(NewArgs);
        }

        /// <summary>
        /// Displays the Connections info box.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        public void ShowConnectionsInfo(ViewModel viewModel)
        {
            MessageBoxEventArgs NewArgs()
            {
                return new MessageBoxEventArgs
                {
                    View = new ConnectionsMessageBox(),
                    ViewModel = viewModel,
                    ShowWaitBackground = false,
                };
            }

            this.ShowMessageBox(NewArgs);
        }

        /// <summary>
        /// Displays the ConnectionsSDCard info box.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        public void ShowConnectionsSdCardInfo(ViewModel viewModel)
        {
            MessageBoxEventArgs NewArgs()
            {
                return new MessageBoxEventArgs
                {
                    View = new ConnectionsMessageBoxSdCard(),
                    ViewModel = viewModel,
                    ShowWaitBackground = false,
                };
            }

            this.ShowMessageBox(NewArgs);
        }

        /// <summary>
        /// Shows the content control message box with OK button only.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="content">The content.</param>
        public void ShowContentControlMessageBox(string title, ContentControl content)
        {
            (
                MessageBoxButtonViewModel,
                MessageBoxButtonViewModel,
                MessageBoxButtonViewModel,
                MessageBoxButtonViewModel
                ) buttons = new(
                    new MessageBoxButtonViewModel(),
                    new MessageBoxButtonViewModel(),
                    new MessageBoxButtonViewModel(),
                    new MessageBoxButtonViewModel());

            MessageBoxModel model = this.GetNewMessageBoxModel(
                (title,
                string.Empty,
                string.Empty),
                false,
                MessageBoxType.Information,
                MessageBoxMode.AdvancedCustom,
                MessageBoxCheckBoxType.None,
                buttons,
                true,
                false);

            MessageBoxEventArgs NewArgs()
            {
                return new MessageBoxEventArgs
                {
                    View = new SetupMessageBox
                    {
                        MessageBoxType = model.Type,
                    },
                    ViewModel = new MessageBoxViewModel(model, content),
                    ShowWaitBackground = true,
                };
            }

            this.ShowMessageBox(NewArgs);
        }

        /// <summary>
        /// Shows the custom "ok" message box.
        /// </summary>
        /// <param name="text">The message box main message text.</param>
        /// <param name="title">The message box title text.</param>
        /// <param name="commentText">The message box comment text.</param>
        /// <param name="type">The message box type.</param>
        /// <param name="okAction">The action which is to be executed if the ok button is pressed.</param>
        /// <param name="isCancelButtonAvailable">True if Cancel button is also to be shown.</param>
        public void ShowCustomMessageBox(string text, string title, string commentText, MessageBoxType type, Action okAction, bool isCancelButtonAvailable)
        {
            (
                MessageBoxButtonViewModel,
                MessageBoxButtonViewModel,
                MessageBoxButtonViewModel,
                MessageBoxButtonViewModel
                ) buttons = isCancelButtonAvailable
                    ? new(
                        new MessageBoxButtonViewModel(),
                        new MessageBoxButtonViewModel(Resources.Common_Button_Ok, okAction, true),
                        new MessageBoxButtonViewModel(),
                        new MessageBoxButtonViewModel(Resources.Common_Button_Cancel, true))
                    : new(
                        new MessageBoxButtonViewModel(),
                        new MessageBoxButtonViewModel(),
                        new MessageBoxButtonViewModel(Resources.Common_Button_Ok, okAction, true),
                        new MessageBoxButtonViewModel());

            (string, string, string) texts = new(
                title,
                text,
                commentText);

            MessageBoxModel messageBoxModel = this.GetNewMessageBoxModel(
                texts,
                false,
                type,
                MessageBoxMode.Advanced,
                MessageBoxCheckBoxType.None,
                buttons,
                false,
                false);

            this.ShowCustomMessage(messageBoxModel, true);
        }

        /// <summary>
        /// Shows the custom message box.
        /// </summary>
        /// <param name="text">The message box main message text.</param>
        /// <param name="title">The message box title text.</param>
        /// <param name="commentText">The message box comment text.</param>
        /// <param name="type">The message box type.</param>
        /// <param name="okAction">The ok action.</param>
        /// <param name="cancelAction">The cancel action.</param>
        public void ShowCustomMessageBox(string text, string title, string commentText, MessageBoxType type, Action okAction, Action cancelAction)
        {
            (
                MessageBoxButtonViewModel,
                MessageBoxButtonViewModel,
                MessageBoxButtonViewModel,
                MessageBoxButtonViewModel
                ) buttons = new(
                    new MessageBoxButtonViewModel(),
                    new MessageBoxButtonViewModel(Resources.Common_Button_Ok, okAction, true),
                    new MessageBoxButtonViewModel(),
                    new MessageBoxButtonViewModel(Resources.Common_Button_Cancel, cancelAction, true));

            (string, string, string) texts = new(
                title,
                text,
                commentText);

            MessageBoxModel messageBoxModel = this.GetNewMessageBoxModel(
                texts,
                false,
                type,
                MessageBoxMode.Advanced,
                MessageBoxCheckBoxType.None,
                buttons,
                false,
                false);

            this.ShowCustomMessage(messageBoxModel, true);
        }

        /// <summary>
        /// Shows the custom "ok" message box.
        /// </summary>
        /// <param name="text">The message box main message text.</param>
        /// <param name="title">The message box title text.</param>
        /// <param name="commentText">The message box comment text.</param>
        /// <param name="type">The message box type.</param>
        /// <param name="applyAction">The action which is to be executed if the ok button is pressed.</param>
        public void ShowCustomOkMessage(string text, string title, string commentText, MessageBoxType type, Action applyAction, bool isCloseButtonVisible)
        {
            (
                MessageBoxButtonViewModel,
                MessageBoxButtonViewModel,
                MessageBoxButtonViewModel,
                MessageBoxButtonViewModel
                ) buttons = new(
                    new MessageBoxButtonViewModel(),
                    new MessageBoxButtonViewModel(),
                    new MessageBoxButtonViewModel(Resources.Common_Button_Ok, applyAction, true),
                    new MessageBoxButtonViewModel());

            (string, string, string) texts = new(
                title,
                text,
                commentText);

            MessageBoxModel messageBoxModel = this.GetNewMessageBoxModel(
                texts,
                false,
                type,
                MessageBoxMode.Advanced,
                MessageBoxCheckBoxType.None,
                buttons,
                isCloseButtonVisible,
                false);

            this.ShowCustomMessage(messageBoxModel, true);
        }

        /// <summary>
        /// Shows the error message box.
        /// </summary>
        /// <param name="text">The message box main message text.</param>
        /// <param name="title">The message box title text.</param>
        /// <param name="commentText">The message box comment text.</param>
        /// <param name="changeAction">The change action.</param>
        /// <param name="skipAction">The skip action.</param>
        public void ShowErrorMessage(string text, string title, string commentText, Action changeAction, Action skipAction)
        {
            (
                MessageBoxButtonViewModel,
                MessageBoxButtonViewModel,
                MessageBoxButtonViewModel,
                MessageBoxButtonViewModel
                ) buttons = new(
                    this.CreateSupportButtonViewModel(),
                    new MessageBoxButtonViewModel(Resources.Common_Button_Change, ButtonIconEditPath, changeAction, true),
                    new MessageBoxButtonViewModel(),
                    new MessageBoxButtonViewModel(Resources.Common_Button_Skip, ButtonIconSkipPath, skipAction, true));

            (string, string, string) texts = new(
                title,
                text,
                commentText);

            MessageBoxModel messageBoxModel = this.GetNewMessageBoxModel(
                texts,
                false,
                MessageBoxType.Error,
                MessageBoxMode.Advanced,
                MessageBoxCheckBoxType.None,
                buttons,
                false,
                this.supportToolHandling.IsSupportToolEnabledAndExecutable);

            this.ShowCustomMessage(messageBoxModel, true);
        }

        /// <summary>
        /// Shows the error message box.
        /// </summary>
        /// <param name="text">The message box main message text.</param>
        /// <param name="title">The message box title text.</param>
        /// <param name="commentText">The message box comment text.</param>
        /// <param name="changeAction">The change action.</param>
        /// <param name="skipAction">The skip action.</param>
        /// <param name="applyAction">The apply action.</param>
        public void ShowErrorMessage(string text, string title, string commentText, Action changeAction, Action skipAction, Action applyAction)
        {
            (
                MessageBoxButtonViewModel,
                MessageBoxButtonViewModel,
                MessageBoxButtonViewModel,
                MessageBoxButtonViewModel
                ) buttons = new(
                    this.CreateSupportButtonViewModel(),
                    new MessageBoxButtonViewModel(Resources.Common_Button_Change, ButtonIconEditPath, changeAction, true),
                    new MessageBoxButtonViewModel(Resources.Common_Button_Skip, ButtonIconSkipPath, skipAction, true),
                    new MessageBoxButtonViewModel(Resources.Common_Button_ApplyNevertheless, ButtonIconNextPath, applyAction, true));

            (string, string, string) texts = new(
                title,
                text,
                commentText);

            MessageBoxModel messageBoxModel = this.GetNewMessageBoxModel(
                texts,
                false,
                MessageBoxType.Error,
                MessageBoxMode.Advanced,
                MessageBoxCheckBoxType.None,
                buttons,
                false,
                this.supportToolHandling.IsSupportToolEnabledAndExecutable);

            this.ShowCustomMessage(messageBoxModel, true);
        }

        /// <summary>
        /// Shows the custom error message box.
        /// </summary>
        /// <param name="text">The message box main message text.</param>
        /// <param name="title">The message box title text.</param>
        /// <param name="commentText">The message box comment text.</param>
        public void ShowErrorMessage(string text, string title, string commentText)
        {
            (
                MessageBoxButtonViewModel,
                MessageBoxButtonViewModel,
                MessageBoxButtonViewModel,
                MessageBoxButtonViewModel
                ) buttons = new(
                    this.CreateSupportButtonViewModel(),
                    new MessageBoxButtonViewModel(),
                    new MessageBoxButtonViewModel(Resources.Common_Button_Ok, true),
                    new MessageBoxButtonViewModel());

            (string, string, string) texts = new(
                title,
                text,
                commentText);

            MessageBoxModel messageBoxModel = this.GetNewMessageBoxModel(
                texts,
                false,
                MessageBoxType.Error,
                MessageBoxMode.Advanced,
                MessageBoxCheckBoxType.None,
                buttons,
                false,
                this.supportToolHandling.IsSupportToolEnabledAndExecutable);

            this.ShowCustomMessage(messageBoxModel, true);
        }

        /// <summary>
        /// Shows the error message box.
        /// </summary>
        /// <param name="text">The message box main message text.</param>
        /// <param name="title">The message box title text.</param>
        /// <param name="commentText">The message box comment text.</param>
        /// <param name="okAction">The ok action.</param>
        public void ShowErrorMessage(string text, string title, string commentText, Action okAction)
        {
            this.ShowErrorMessage(text, title, commentText, okAction, false);
        }

        /// <summary>
        /// Shows the error message box with OK button only.
        /// </summary>
        /// <param name="text">The message box main message text.</param>
        /// <param name="title">The message box title text.</param>
        /// <param name="commentText">The message box comment text.</param>
        /// <param name="okAction">The ok action.</param>
        public void ShowErrorMessage(string text, string title, string commentText, Action okAction, bool isCloseButtonVisible)
        {
            (
                MessageBoxButtonViewModel,
                MessageBoxButtonViewModel,
                MessageBoxButtonViewModel,
                MessageBoxButtonViewModel
                ) buttons = new(
                    this.CreateSupportButtonViewModel(),
                    new MessageBoxButtonViewModel(),
                    new MessageBoxButtonViewModel(Resources.Common_Button_Ok, okAction, true),
                    new MessageBoxButtonViewModel());

            (string, string, string) texts = new(
                title,
                text,
                commentText);

            MessageBoxModel messageBoxModel = this.GetNewMessageBoxModel(
                texts,
                false,
                MessageBoxType.Error,
                MessageBoxMode.Advanced,
                MessageBoxCheckBoxType.None,
                buttons,
                isCloseButtonVisible,
                this.supportToolHandling.IsSupportToolEnabledAndExecutable);

            this.ShowCustomMessage(messageBoxModel, true);
        }

        /// <summary>
        /// Shows the error message box.
        /// </summary>
        /// <param name="text">The message box main message text.</param>
        /// <param name="title">The message box title text.</param>
        /// <param name="commentText">The message box comment text.</param>
        public void ShowErrorMessageWithOutSupportToolButton(string text, string title, string commentText)
        {
            (
                MessageBoxButtonViewModel,
                MessageBoxButtonViewModel,
                MessageBoxButtonViewModel,
                MessageBoxButtonViewModel
                ) buttons = new(
                    new MessageBoxButtonViewModel(),
                    new MessageBoxButtonViewModel(),
                    new MessageBoxButtonViewModel(Resources.Common_Button_Ok, true),
                    new MessageBoxButtonViewModel());

            (string, string, string) texts = new(
                title,
                text,
                commentText);

            MessageBoxModel messageBoxModel = this.GetNewMessageBoxModel(
                texts,
                false,
                MessageBoxType.Error,
                MessageBoxMode.Advanced,
                MessageBoxCheckBoxType.None,
                buttons,
                false,
                false);

            this.ShowCustomMessage(messageBoxModel, true);
        }

        /// <summary>
        /// Shows the import configuration message.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="text">The text.</param>
        /// <param name="commentText">The comment text.</param>
        /// <param name="error">if set to <c>true</c>, an error message is shown.</param>
        public void ShowImportConfigurationMessage(string title, string text, string commentText, bool error)
        {
            (
                MessageBoxButtonViewModel,
                MessageBoxButtonViewModel,
                MessageBoxButtonViewModel,
                MessageBoxButtonViewModel
                ) buttons = new(
                    new MessageBoxButtonViewModel(),
                    new MessageBoxButtonViewModel(),
                    new MessageBoxButtonViewModel(Resources.Common_Button_Ok, true),
                    new MessageBoxButtonViewModel());

            var messageBoxType = error ? MessageBoxType.Error : MessageBoxType.Default;

            (string, string, string) texts = new(
                title,
                text,
                commentText);

            MessageBoxModel messageBoxModel = this.GetNewMessageBoxModel(
                texts,
                false,
                messageBoxType,
                MessageBoxMode.Advanced,
                MessageBoxCheckBoxType.None,
                buttons,
                false,
                false);

            this.ShowCustomMessage(messageBoxModel, true);
        }

        /// <summary>
        /// Shows the info message.
        /// </summary>
        /// <param name="text">The text.</param>
        public void ShowInfoMessage(string text)
        {
            (
                MessageBoxButtonViewModel,
                MessageBoxButtonViewModel,
                MessageBoxButtonViewModel,
                MessageBoxButtonViewModel
                ) buttons = new(
                    new MessageBoxButtonViewModel(),
                    new MessageBoxButtonViewModel(),
                    new MessageBoxButtonViewModel(Resources.Common_Button_Ok, true),
                    new MessageBoxButtonViewModel());

            (string, string, string) texts = new(
                string.Empty,
                text,
                string.Empty);

            MessageBoxModel messageBoxModel = this.GetNewMessageBoxModel(
                texts,
                true,
                MessageBoxType.Information,
                MessageBoxMode.Advanced,
                MessageBoxCheckBoxType.None,
                buttons,
                false,
                false);

            this.ShowCustomMessage(messageBoxModel, true);
        }

        /// <summary>
        /// Shows the custom message box.
        /// </summary>
        /// <param name="text">The message box main message text.</param>
        /// <param name="title">The message box title text.</param>
        /// <param name="commentText">The message box comment text.</param>
        /// <param name="okText">The ok text.</param>
        /// <param name="okAction">The ok action.</param>
        public void ShowInfoMessage(
            string text,
            string title,
            string commentText,
            string okText,
            Action okAction,
            MessageBoxCheckBoxType checkBoxType)
        {
            (
                MessageBoxButtonViewModel,
                MessageBoxButtonViewModel,
                MessageBoxButtonViewModel,
                MessageBoxButtonViewModel
                ) buttons = new(
                    new MessageBoxButtonViewModel(),
                    new MessageBoxButtonViewModel(
                        okText,
                        okAction,
                        true),
                    new MessageBoxButtonViewModel(),
                    new MessageBoxButtonViewModel(Resources.Common_Button_Cancel, true, true));

            (string, string, string) texts = new(
                title,
                text,
                commentText);

            MessageBoxModel messageBoxModel = this.GetNewMessageBoxModel(
                texts,
                true,
                MessageBoxType.Information,
                MessageBoxMode.AdvancedWithSkipCheckbox,
                checkBoxType,
                buttons,
                true,
                false);

            this.ShowCustomMessage(messageBoxModel, true);
        }

        /// <summary>
        /// Shows the error message box.
        /// </summary>
        /// <param name="text">The message box main message text.</param>
        /// <param name="title">The message box title text.</param>
        /// <param name="commentText">The message box comment text.</param>
        /// <param name="changeAction">The change action.</param>
        public void ShowMajorErrorMessage(string text, string title, string commentText, Action changeAction)
        {
            (
                MessageBoxButtonViewModel,
                MessageBoxButtonViewModel,
                MessageBoxButtonViewModel,
                MessageBoxButtonViewModel
                ) buttons = new(
                    this.CreateSupportButtonViewModel(),
                    new MessageBoxButtonViewModel(),

                    new MessageBoxButtonViewModel(Resources.Common_Button_Change, ButtonIconEditPath, changeAction, true),
                    new MessageBoxButtonViewModel());

            (string, string, string) texts = new(
                title,
                text,
                commentText);

            MessageBoxModel messageBoxModel = this.GetNewMessageBoxModel(
                texts,
                false,
                MessageBoxType.Error,
                MessageBoxMode.Advanced,
                MessageBoxCheckBoxType.None,
                buttons,
                false,
                this.supportToolHandling.IsSupportToolEnabledAndExecutable);

            this.ShowCustomMessage(messageBoxModel, true);
        }

        /// <summary>
        /// Displays a message box with customizable input
        /// </summary>
        /// <param name="messageBox">The message box view to show.</param>
        /// <param name="dataContext">The associated data context for the <paramref name="messageBox"/>.</param>
        public void ShowMessageBox(
            MessageBoxControl messageBox,
            Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf.Mvvm.ViewModel dataContext)
        {
            MessageBoxEventArgs NewArgs()
            {
                return new MessageBoxEventArgs
                {
                    View = messageBox,
                    ViewModel = dataContext,
                };
            }

            this.ShowMessageBox(NewArgs);
        }

        /// <summary>
        /// Shows the message with ok only.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="commentText">The comment text.</param>
        public void ShowOkMessage(string text, string commentText, bool showWaitBackground)
        {
            (
                MessageBoxButtonViewModel,
                MessageBoxButtonViewModel,
                MessageBoxButtonViewModel,
                MessageBoxButtonViewModel
                ) buttons = new(
                    new MessageBoxButtonViewModel(),
                    new MessageBoxButtonViewModel(),
                    new MessageBoxButtonViewModel(Resources.Common_Button_Ok, true),
                    new MessageBoxButtonViewModel());

            (string, string, string) texts = new(
                string.Empty,
                text,
                commentText);

            MessageBoxModel messageBoxModel = this.GetNewMessageBoxModel(
                texts,
                true,
                MessageBoxType.Default,
                MessageBoxMode.Simple,
                MessageBoxCheckBoxType.None,
                buttons,
                false,
                false);

            this.ShowCustomMessage(messageBoxModel, showWaitBackground);
        }

        /// <summary>
        /// Shows the process message.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="createdCallback">The created callback.</param>
        public void ShowProcessMessage(string text, Action<MessageBoxControl> createdCallback)
        {
            var model = new MessageBoxModel(this.userSettingsService)
            {
                Text = text,
            };

            ProcessMessageBox processMessageBox = new();

            this.ShowCustomMessageBox(
                new MessageBoxViewModel(model, null),
                createdCallback,
                processMessageBox);
        }

        /// <summary>
        /// Shows the save change message.
        /// </summary>
        /// <param name="skipAction">The skip action.</param>
        /// <param name="applyAction">The apply action.</param>
        /// <param name="cancelAction">The cancel action.</param>
        public void ShowSaveChangeMessage(Action skipAction, Action applyAction, Action cancelAction)
        {
            (
                MessageBoxButtonViewModel,
                MessageBoxButtonViewModel,
                MessageBoxButtonViewModel,
                MessageBoxButtonViewModel
                ) buttons = new(
                    new MessageBoxButtonViewModel(),
                    new MessageBoxButtonViewModel(Resources.Common_Button_YesApply, applyAction, true),
                    new MessageBoxButtonViewModel(Resources.Common_Button_NoSkip, skipAction, true),
                    new MessageBoxButtonViewModel(Resources.Common_Button_Cancel, cancelAction, true, true));

            (string, string, string) texts = new(
                string.Empty,
                Resources.MessageBox_Text_SaveChanges,
                string.Empty);

            MessageBoxModel messageBoxModel = this.GetNewMessageBoxModel(
                texts,
                true,
                MessageBoxType.Default,
                MessageBoxMode.Advanced,
                MessageBoxCheckBoxType.None,
                buttons,
                false,
                false);

            this.ShowCustomMessage(messageBoxModel, true);
        }

        /// <summary>
        /// Shows the skip warning message.
        /// </summary>
        /// <param name="text">The message box main message text.</param>
        /// <param name="title">The message box title text.</param>
        /// <param name="commentText">The message box comment text.</param>
        /// <param name="changeAction">The change action.</param>
        /// <param name="skipAction">The skip action.</param>
        public void ShowSkipWarningMessage(
            string text,
            string title,
            string commentText,
            Action changeAction,
            Action skipAction,
            MessageBoxCheckBoxType checkBoxType,
            MessageBoxMode messageBoxMode)
        {
            (
                MessageBoxButtonViewModel,
                MessageBoxButtonViewModel,
                MessageBoxButtonViewModel,
                MessageBoxButtonViewModel
                ) buttons = new(
                    new MessageBoxButtonViewModel(),
                    new MessageBoxButtonViewModel(Resources.Common_Button_Change, ButtonIconEditPath, changeAction, true),
                    new MessageBoxButtonViewModel(),
                    new MessageBoxButtonViewModel(Resources.Common_Button_Skip, ButtonIconSkipPath, skipAction, true));

            (string, string, string) texts = new(
                title,
                text,
                commentText);

            MessageBoxModel messageBoxModel = this.GetNewMessageBoxModel(
                texts,
                false,
                MessageBoxType.Warning,
                messageBoxMode,
                checkBoxType,
                buttons,
                false,
                false);

            this.ShowCustomMessage(messageBoxModel, true);
        }

        /// <summary>
        /// Shows the skip warning message with OK-Button and checkbox.
        /// </summary>
        /// <param name="text">The message box main message text.</param>
        /// <param name="title">The message box title text.</param>
        /// <param name="commentText">The message box comment text.</param>
        public void ShowSkipWarningMessage(
            string text,
            string title,
            string commentText,
            MessageBoxCheckBoxType checkBoxType,
            MessageBoxMode messageBoxMode)
        {
            (
                MessageBoxButtonViewModel,
                MessageBoxButtonViewModel,
                MessageBoxButtonViewModel,
                MessageBoxButtonViewModel
                ) buttons = new(
                    new MessageBoxButtonViewModel(),
                    new MessageBoxButtonViewModel(),
                    new MessageBoxButtonViewModel(Resources.Common_Button_Ok, true),
                    new MessageBoxButtonViewModel());

            (string, string, string) texts = new(
                title,
                text,
                commentText);

            MessageBoxModel messageBoxModel = this.GetNewMessageBoxModel(
                texts,
                false,
                MessageBoxType.Warning,
                messageBoxMode,
                checkBoxType,
                buttons,
                true,
                false);

            this.ShowCustomMessage(messageBoxModel, true);
        }

        /// <summary>
        /// Shows the start key manual message box.
        /// </summary>
        /// <param name="previousManualKey">The previous manual key.</param>
        /// <param name="saveStartKeyAction">The save start key action.</param>
        public void ShowStartKeyManual(string previousManualKey, string comment, Action<string> saveStartKeyAction)
        {
            MessageBoxEventArgs NewArgs()
            {
                var viewModel = new StartKeyManualViewModel(saveStartKeyAction)
                {
                    StartKeyString = previousManualKey,
                    MessageBoxComment = comment,
                };

                return new MessageBoxEventArgs
                {
                    View = new StartKeyManualMessageBox(),
                    ViewModel = viewModel,
                    ShowWaitBackground = false,
                };
            }

            this.ShowMessageBox(NewArgs);
        }

        /// <summary>
        /// Shows the start key manual message box.
        /// </summary>
        /// <param name="previousManualKey">The previous manual key.</param>
        /// <param name="saveStartKeyAction">The save start key action.</param>
        public void ShowStartKeyManual(string previousManualKey, Action<string> saveStartKeyAction)
        {
            this.ShowStartKeyManual(previousManualKey, string.Empty, saveStartKeyAction);
        }

        /// <summary>
        /// Displays the Supply Overview info box.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        public void ShowSupplyOverviewInfo(ViewModel viewModel)
        {
            MessageBoxEventArgs NewArgs()
            {
                return new MessageBoxEventArgs
                {
                    View = new SupplyOverviewMessageBox(),
                    ViewModel = viewModel,
                    ShowWaitBackground = false,
                };
            }

            this.ShowMessageBox(NewArgs);
        }

        /// <summary>
        /// Displays the Tester Information info box.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        public void ShowTesterInformationInfo(ViewModel viewModel)
        {
            MessageBoxEventArgs NewArgs()
            {
                return new MessageBoxEventArgs
                {
                    View = new TesterInformationMessageBox(),
                    ViewModel = viewModel,
                    ShowWaitBackground = false,
                };
            }

            this.ShowMessageBox(NewArgs);
        }

        /// <summary>
        /// Shows the VCI outdated error message.
        /// </summary>
        /// <param name="text">The message box main message text.</param>
        /// <param name="title">The message box title text.</param>
        /// <param name="commentText">The message box comment text.</param>
        /// <param name="okAction">The ok action.</param>
        public void ShowVciOutdatedErrorMessage(string text, string title, string commentText, Action okAction)
        {
            (
                MessageBoxButtonViewModel,
                MessageBoxButtonViewModel,
                MessageBoxButtonViewModel,
                MessageBoxButtonViewModel
                ) buttons = new(
                    this.CreateSupportButtonViewModel(),
                    new MessageBoxButtonViewModel(Resources.Common_Button_Yes, ButtonIconVciRecoverPath, okAction, true),
                    new MessageBoxButtonViewModel(),
                    new MessageBoxButtonViewModel(Resources.Common_Button_Cancel, ButtonIconCancelPath, true, true));

            (string, string, string) texts = new(
                title,
                text,
                commentText);

            MessageBoxModel messageBoxModel = this.GetNewMessageBoxModel(
                texts,
                false,
                MessageBoxType.Warning,
                MessageBoxMode.Advanced,
                MessageBoxCheckBoxType.None,
                buttons,
                false,
                this.supportToolHandling.IsSupportToolEnabledAndExecutable);

            this.ShowCustomMessage(messageBoxModel, true);
        }

        /// <summary>
        /// Shows the VCI process message.
        /// </summary>
        /// <param name="viewModel">The the viewmodel which shall be used within the VCI result message box</param>
        /// <param name="createdCallback">The created callback.</param>
        public void ShowVciProcessMessage(ViewModel viewModel, Action<MessageBoxControl> createdCallback)
        {
            VciProcessMessageBox vciProcessMessageBox = new();

            this.ShowCustomMessageBox(viewModel, createdCallback, vciProcessMessageBox);
        }

        /// <summary>
        /// Shows the vci success.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        public void ShowVCISuccess(ViewModel viewModel)
        {
            MessageBoxEventArgs NewArgs()
            {
                return new MessageBoxEventArgs
                {
                    View = new VciPairedMessageBox(),
                    ViewModel = viewModel,
                    ShowWaitBackground = false,
                };
            }

            this.ShowMessageBox(NewArgs);
        }

        /// <summary>
        /// Shows the video.
        /// </summary>
        public void ShowVideo()
        {
            void NewAction()
            {
                this.OnFullscreenVideo?.Invoke(this, new EventArgs());
            }

            Logger.Info("Displaying Fullscreen Video...");
            this.RunActionInMainThread(NewAction);
        }

        /// <summary>
        /// Shows the wait message.
        /// </summary>
        public void ShowWaitMessage()
        {
            this.mediator.NotifyColleagues(MediatorMessage.ShowWaitMessage);
        }

        #endregion

        #region Private Methods

        private MessageBoxModel GetNewMessageBoxModel(
            (string, string, string) texts,
            bool isCenterText,
            MessageBoxType type,
            MessageBoxMode mode,
            MessageBoxCheckBoxType checkBoxType,
            (
                MessageBoxButtonViewModel,
                MessageBoxButtonViewModel,
                MessageBoxButtonViewModel,
                MessageBoxButtonViewModel
                ) buttons,
            bool isCloseButtonVisible,
            bool isSupportButtonVisible)
        {
            string mailInComment = texts.Item3;

            if (type == MessageBoxType.Error && this.supportToolHandling.IsSupportToolEnabled 
                && !isSupportButtonVisible)
            {
                mailInComment = texts.Item3 + "\n\n" + this.supportToolHandling.GetSupportToolEmail;
            }

            return new MessageBoxModel(this.userSettingsService)
            {
                Type = type,
                Mode = mode,
                CheckBoxType = checkBoxType,
                ShowCloseButton = isCloseButtonVisible,
                ShowSupportButton = isSupportButtonVisible,
                TextCenter = isCenterText,
                Title = texts.Item1,
                Text = texts.Item2,
                CommentText = mailInComment,
                SupportButton = buttons.Item1,
                LeftButton = buttons.Item2,
                MiddleButton = buttons.Item3,
                RightButton = buttons.Item4,
            };
        }

        private MessageBoxButtonViewModel CreateSupportButtonViewModel()
        {
            return new MessageBoxButtonViewModel(
                Resources.Common_Button_Support,
                ButtonIconSupportPath,
                () => this.supportToolHandling.StartSupportTool(),
                this.supportToolHandling.IsSupportToolEnabledAndExecutable);
        }

        /// <summary>
        /// Logs the message box information.
        /// </summary>
        /// <param name="args">The <see cref="MessageBoxEventArgs"/> instance containing the message box information.</param>
        private void LogMessageBox(MessageBoxEventArgs args)
        {
            StringBuilder logMessage = new StringBuilder($"Displaying MessageBox of type: '{args.View.GetType()}'");
            if (args.ViewModel is MessageBoxViewModel viewModel)
            {
                logMessage.AppendLine($"'Title: {viewModel.Title}'");
                logMessage.AppendLine($"'Content: {viewModel.Text}'");
                logMessage.AppendLine($"'Comment: {viewModel.CommentText}'");

                var supportButtonText = !string.IsNullOrEmpty(viewModel.SupportButton?.Text)
                    ? $"[{viewModel.SupportButton.Text}] "
                    : string.Empty;
                var leftButtonText = !string.IsNullOrEmpty(viewModel.LeftButton?.Text)
                    ? $"[{viewModel.LeftButton.Text}] "
                    : string.Empty;
                var middleButtonText = !string.IsNullOrEmpty(viewModel.MiddleButton?.Text)
                    ? $"[{viewModel.MiddleButton.Text}] "
                    : string.Empty;
                var rightButtonText = !string.IsNullOrEmpty(viewModel.RightButton?.Text)
                    ? $"[{viewModel.RightButton.Text}]"
                    : string.Empty;
                var buttonText = $"'Buttons: {supportButtonText}{leftButtonText}{middleButtonText}{rightButtonText}'"
                    .Replace(Environment.NewLine, " ");
                logMessage.AppendLine(buttonText);
            }

            Logger.Info(logMessage.ToString());
        }

        private void RunActionInMainThread(Action action)
        {
            Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, action);
        }

        private void ShowCustomMessage(MessageBoxModel model, bool isShowWaitBackground)
        {
            MessageBoxEventArgs NewArgs()
            {
                return new MessageBoxEventArgs
                {
                    View = new SetupMessageBox
                    {
                        MessageBoxType = model.Type,
                    },
                    ViewModel = new MessageBoxViewModel(model, null),
                    ShowWaitBackground = isShowWaitBackground,
                };
            }

            this.ShowMessageBox(NewArgs);
        }

        private void ShowCustomMessageBox(ViewModel viewModel, Action<MessageBoxControl> createdCallback, MessageBoxControl messageBox)
        {
            MessageBoxEventArgs NewArgs()
            {
                createdCallback?.Invoke(messageBox);

                return new MessageBoxEventArgs
                {
                    View = messageBox,
                    ViewModel = viewModel,
                    ShowWaitBackground = false,
                };
            }

            this.ShowMessageBox(NewArgs);
        }

        private void ShowMessageBox(Func<MessageBoxEventArgs> createArgs)
        {
            void NewAction()
            {
                MessageBoxEventArgs args = createArgs.Invoke();
                this.LogMessageBox(args);

                this.OnNewMessageBox?.Invoke(this, args);
            }

            this.RunActionInMainThread(NewAction);
        }

        #endregion
    }
}
