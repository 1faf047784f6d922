/*
 * Declares the message box service. Callers request a dialog by kind (error, warning, info,
 * process and wait, start key entry, hosted content, and info panels driven by a ViewModel) and
 * pass Action callbacks for the buttons they want handled. Two events, OnNewMessageBox carrying
 * MessageBoxEventArgs and OnFullscreenVideo, let a subscriber react to new boxes and to video
 * requests. Many overloads differ only in which callbacks are supplied, so choose the overload by
 * the buttons you need to handle.
 */
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf.Mvvm;
using System;
using System.Windows.Controls;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox
{
    public interface IMessageBoxService
    {
        event EventHandler<EventArgs> OnFullscreenVideo;

        event EventHandler<MessageBoxEventArgs> OnNewMessageBox;

        /// <summary>
        /// Takes no argument, so it cannot say which wait box to close; it pairs with the
        /// parameterless ShowWaitMessage.
        /// </summary>
        void CloseWaitMessage();

        /// <summary>
        /// This and the other ShowXxxInfo members that take a ViewModel pass that view model to the
        /// box they show.
        /// </summary>
        void ShowButtonsInfo(ViewModel viewModel);

        void ShowCongratulationsInfo();

        void ShowConnectionsInfo(ViewModel viewModel);

        void ShowConnectionsSdCardInfo(ViewModel viewModel);

        void ShowContentControlMessageBox(string title, ContentControl content);

        /// <summary>
        /// The two ShowCustomMessageBox overloads differ only in their last parameter: a bool for
        /// whether a cancel button is offered, or a cancel callback.
        /// </summary>
        void ShowCustomMessageBox(string text, string title, string commentText, MessageBoxType type, Action okAction, bool isCancelButtonAvailable);

        void ShowCustomMessageBox(string text, string title, string commentText, MessageBoxType type, Action okAction, Action cancelAction);

        void ShowCustomOkMessage(string text, string title, string commentText, MessageBoxType type, Action applyAction, bool isCloseButtonVisible);

        /// <summary>
        /// The five ShowErrorMessage overloads differ only in their callbacks: none, one ok action
        /// (optionally with close button visibility), change and skip actions, or change, skip and
        /// apply actions.
        /// </summary>
        void ShowErrorMessage(string text, string title, string commentText, Action changeAction, Action skipAction);

        void ShowErrorMessage(string text, string title, string commentText, Action changeAction, Action skipAction, Action applyAction);

        void ShowErrorMessage(string text, string title, string commentText);

        void ShowErrorMessage(string text, string title, string commentText, Action okAction);

        void ShowErrorMessage(string text, string title, string commentText, Action okAction, bool isCloseButtonVisible);

        /// <summary>
        /// Takes the same three strings as the plain ShowErrorMessage but has its own name rather
        /// than being an overload.
        /// </summary>
        void ShowErrorMessageWithOutSupportToolButton(string text, string title, string commentText);

        /// <summary>
        /// Unlike most members here, title comes before text, so positional string arguments must
        /// follow this order; the bool marks the import outcome as an error.
        /// </summary>
        void ShowImportConfigurationMessage(string title, string text, string commentText, bool error);

        void ShowInfoMessage(string text);

        /// <summary>
        /// Adds a text for the ok button and a checkbox type to the usual text, title and comment.
        /// </summary>
        void ShowInfoMessage(string text, string title, string commentText, string okText, Action okAction, MessageBoxCheckBoxType checkBoxType);

        void ShowMajorErrorMessage(string text, string title, string commentText, Action changeAction);

        void ShowMessageBox(MessageBoxControl messageBox, ViewModel dataContext);

        void ShowOkMessage(string text, string commentText, bool showWaitBackground);

        /// <summary>
        /// createdCallback receives the MessageBoxControl once it exists, which gives the caller a
        /// handle on the process box; ShowVciProcessMessage works the same way and also takes a
        /// ViewModel.
        /// </summary>
        void ShowProcessMessage(string text, Action<MessageBoxControl> createdCallback);

        void ShowSaveChangeMessage(Action skipAction, Action applyAction, Action cancelAction);

        /// <summary>
        /// checkBoxType and messageBoxMode take values from MessageBoxCheckBoxType and
        /// MessageBoxMode; the overload without change and skip actions takes no button callbacks.
        /// </summary>
        void ShowSkipWarningMessage(string text, string title, string commentText, Action changeAction, Action skipAction, MessageBoxCheckBoxType checkBoxType, MessageBoxMode messageBoxMode);

        void ShowSkipWarningMessage(string text, string title, string commentText, MessageBoxCheckBoxType checkBoxType, MessageBoxMode messageBoxMode);

        /// <summary>
        /// saveStartKeyAction receives a string, and previousManualKey supplies the earlier manual
        /// key; this overload adds a comment text.
        /// </summary>
        void ShowStartKeyManual(string previousManualKey, string comment, Action<string> saveStartKeyAction);

        void ShowStartKeyManual(string previousManualKey, Action<string> saveStartKeyAction);

        void ShowSupplyOverviewInfo(ViewModel viewModel);

        void ShowTesterInformationInfo(ViewModel viewModel);

        /// <summary>
        /// Takes the same parameters as the single-callback ShowErrorMessage, under a separate name
        /// for the outdated Vci case.
        /// </summary>
        void ShowVciOutdatedErrorMessage(string text, string title, string commentText, Action okAction);

        void ShowVciProcessMessage(ViewModel viewModel, Action<MessageBoxControl> createdCallback);

        void ShowVCISuccess(ViewModel viewModel);

        void ShowVideo();

        void ShowWaitMessage();
    }
}
