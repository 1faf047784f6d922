/*
 * Drives a page-by-page setup wizard as a Stateless state machine. Mediator messages from the UI
 * become Skip, Apply, Configure or other triggers, and the parameterized ones carry a Step with
 * the target page and direction. The entry actions of the states do the work. Leaving a page goes
 * from Current to ValidateSkip or ValidateApply, where the page is checked or saved in the
 * background, and then through Continue to Next, which saves the configuration, closes the page
 * and fires Restart, ReInit or Exit. Save errors become dialogs whose buttons fire Cancel, skip
 * the page or retry the save. Configure must run before Init so that the transitions and message
 * handlers exist.
 */
using Common.Logging;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Configuration;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Exceptions;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Localization;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox.Custom.ImportConfig;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Navigation;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Controller;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Properties;
using Stateless;
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Navigation;
using System.Windows.Threading;
using Application = System.Windows.Application;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.StateMachine
{
    /// <summary>
    /// The setup state machine.
    /// </summary>
    public class SetupStateMachine : StateMachine<SetupState, Trigger>
    {
        /// <summary>
        /// Milliseconds a background task may run before HandleDelay shows the wait message; a task
        /// that finishes sooner shows no dialog at all.
        /// </summary>
        private const int DelayTime = 200;

        private static readonly ILog Logger = LogManager.GetLogger(typeof(SetupStateMachine));

        /// <summary>
        /// The base constructor starts the machine in this state; Init() then re-enters it through
        /// ReInit so that its entry action runs.
        /// </summary>
        private static readonly SetupState InitialSetupState = SetupState.Init;

        /// <summary>
        /// Passed into every NavigationOptions this class sends, together with a page id and, where
        /// set, a page state.
        /// </summary>
        private readonly ConfigAssistMode applicationMode;

        /// <summary>
        /// Parameterized triggers created in the constructor; Apply, Skip and Continue must be
        /// fired through these objects so that the Step reaches the entry actions registered with
        /// OnEntryFrom.
        /// </summary>
        private readonly TriggerWithParameters<Step> applyTrigger;

        private readonly TriggerWithParameters<Step> continueTrigger;

        private readonly IMediator<MediatorMessage> mediator;

        private readonly IMessageBoxService messageBoxService;

        /// <summary>
        /// WPF navigation used to show each page's PageView.
        /// </summary>
        private readonly NavigationService navigationService;

        /// <summary>
        /// Holds the current page and the page order; most transitions read the Current page or
        /// move it.
        /// </summary>
        private readonly IPageController pageController;

        private readonly TriggerWithParameters<Step> skipTrigger;

        /// <summary>
        /// Holds the persisted flags, each of which is saved right after it is changed.
        /// </summary>
        private readonly IUserSettingsService userSettingsService;

        /// <summary>
        /// Initializes a new instance of the <see cref="SetupStateMachine"/> class.
        /// </summary>
        /// <param name="mediator">The message mediator.</param>
        /// <param name="messageBoxService">The message box service.</param>
        /// <param name="userSettingsService">The user settings service.</param>
        /// <param name="navigationService">The navigation service.</param>
        /// <param name="pageController">The page controller.</param>
        /// <param name="applicationMode">The application mode.</param>
        /// <exception cref="ArgumentNullException">
        /// navigationService
        /// or
        /// pageController
        /// or
        /// mediator
        /// or
        /// messageBoxService
        /// or
        /// userSettingsService.
        /// </exception>
        public SetupStateMachine(
            IMediator<MediatorMessage> mediator,
            IMessageBoxService messageBoxService,
            IUserSettingsService userSettingsService,
            NavigationService navigationService,
            IPageController pageController,
            ConfigAssistMode applicationMode)
            : base(InitialSetupState)
        {
            // Every dependency except the mode is required, and a null one throws before any
            // trigger is set up.
            this.mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
            this.messageBoxService = messageBoxService ?? throw new ArgumentNullException(nameof(messageBoxService));
            this.userSettingsService = userSettingsService ?? throw new ArgumentNullException(nameof(userSettingsService));
            this.navigationService = navigationService ?? throw new ArgumentNullException(nameof(navigationService));
            this.pageController = pageController ?? throw new ArgumentNullException(nameof(pageController));
            this.applicationMode = applicationMode;
            // SetTriggerParameters binds a Step argument to each of these triggers, so they are
            // fired only through the returned objects.
            this.applyTrigger = SetTriggerParameters<Step>(Trigger.Apply);
            this.skipTrigger = SetTriggerParameters<Step>(Trigger.Skip);
            this.continueTrigger = SetTriggerParameters<Step>(Trigger.Continue);
        }

        /// <summary>
        /// Configures this instance.
        /// </summary>
        public void Configure()
        {
            // Transitions are configured before the mediator handlers, so a message handled right
            // after registration already finds a configured machine.
            this.ConfigureStateMachine();
            this.ConfigureMediator();
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public void Init()
        {
            // The machine already starts in Init, and ReInit is a permitted reentry there, so
            // firing it runs OnEntryInit and shows the Init page. Configure must have been called
            // first, or Stateless finds no transition for ReInit.
            this.Fire(Trigger.ReInit);
        }

        /// <summary>
        /// Retry path behind the apply button of a minor save error. It saves the current page
        /// again with false instead of the true used on the first attempt, then continues to the
        /// step. A new SetupException opens another dialog through HandleSaveException, and any
        /// other exception is shown as critical and rethrown.
        /// </summary>
        private async Task CallbackErrorApply(Step step)
        {
            try
            {
                var task = Task.Run(() => { this.pageController.Current.Save(false); }); // Should be non-blockable
                await this.HandleDelay(task);
                this.Fire(this.continueTrigger, step);
            }
            catch (Exception ex)
            {
                this.HandleSaveException(ex, step);

                if (ex is not SetupException)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Cancel leads from either validation state back to Current, whose entry action for Cancel
        /// does nothing, so the shown page stays as it is.
        /// </summary>
        private void CallbackErrorChange()
        {
            this.Fire(Trigger.Cancel);
        }

        private void CallbackErrorSkip(Step step)
        {
            this.SkipAndContinue(step);
        }

        /// <summary>
        /// Turns a pending skip into an apply; ValidateSkip permits Apply, so the page is saved
        /// through ValidateApply with the same Step.
        /// </summary>
        private void CallbackSkipApply(Step step)
        {
            this.Fire(this.applyTrigger, step);
        }

        private void CallbackSkipCancel()
        {
            this.Fire(Trigger.Cancel);
        }

        private void CallbackSkipSkip(Step step)
        {
            this.SkipAndContinue(step);
        }

        /// <summary>
        /// Used when the user discards changes, but the page must still allow skipping. If
        /// TryToSkip refuses, its warning dialog takes over and nothing is fired here.
        /// </summary>
        private void CallbackTrySkip(Step nextStep)
        {
            if (this.TryToSkip(nextStep))
            {
                this.CallbackSkipSkip(nextStep);
            }
        }

        /// <summary>
        /// Picks the target of a forward apply. If the page allows moving forward, the target is
        /// the controller's next page with Direction.Start, or FinalOverview when Next returns
        /// null. Otherwise the target is the current page itself with Direction.Forward. For
        /// example, on the last linked page with ForwardAllowed true, Next gives null and the Step
        /// is (FinalOverview, Start).
        /// </summary>
        private void CommandCallbackApply()
        {
            PageId pageId;
            var direction = Direction.Start;

            if (this.pageController.Current.ForwardAllowed)
            {
                var nextPage = this.pageController.Next();
                pageId = nextPage?.Id ?? PageId.FinalOverview;
            }
            else
            {
                pageId = this.pageController.Current.Id;
                direction = Direction.Forward;
            }

            this.Fire(this.applyTrigger, new Step(pageId, direction));
        }

        /// <summary>
        /// Backward counterpart of the forward case. It targets the previous page with
        /// Direction.Start, or the current page with Direction.Backward when going back is not
        /// allowed. The caller chooses whether the page is saved (apply trigger) or only checked
        /// (skip trigger). Previous() must return a page whenever BackwardAllowed is true, since
        /// its Id is read without a null check.
        /// </summary>
        private void CommandCallbackBack(TriggerWithParameters<Step> trigger)
        {
            PageId pageId;
            var direction = Direction.Start;

            if (this.pageController.Current.BackwardAllowed)
            {
                pageId = this.pageController.Previous().Id;
            }
            else
            {
                direction = Direction.Backward;
                pageId = this.pageController.Current.Id;
            }

            this.Fire(trigger, new Step(pageId, direction));
        }

        /// <summary>
        /// Same target rules as CommandCallbackApply, but it fires the skip trigger, so the page is
        /// checked instead of saved.
        /// </summary>
        private void CommandCallbackSkip()
        {
            PageId pageId;
            var direction = Direction.Start;

            if (this.pageController.Current.ForwardAllowed)
            {
                var nextPage = this.pageController.Next();
                pageId = nextPage?.Id ?? PageId.FinalOverview;
            }
            else
            {
                pageId = this.pageController.Current.Id;
                direction = Direction.Forward;
            }

            this.Fire(this.skipTrigger, new Step(pageId, direction));
        }

        private void ConfigureMediator()
        {
            // Registers all handlers through the dispatcher of the calling thread; each handler
            // maps a UI message onto a trigger, a page jump, the closing flow or an import or
            // export.
            Dispatcher.CurrentDispatcher.Invoke(new Action(() =>
            {
                this.mediator.Register(
                    MediatorMessage.ConfigureCommand,
                    () =>
                    {
                        this.Fire(Trigger.Configure);
                    });

                this.mediator.Register(MediatorMessage.SkipCommand, this.CommandCallbackSkip);
                this.mediator.Register<PageId>(
                    MediatorMessage.SkipToCommand,
                    pageId =>
                    {
                        this.NavigateToPage(pageId);
                    });
                this.mediator.Register(MediatorMessage.ApplyBackCommand, () => { this.CommandCallbackBack(this.applyTrigger); });
                this.mediator.Register(MediatorMessage.SkipBackCommand, () => { this.CommandCallbackBack(this.skipTrigger); });
                // Home always skips to the Init page, where NavigateToTheNextPage sees PageId.Init
                // and fires ReInit instead of showing a page.
                this.mediator.Register(MediatorMessage.HomeCommand, () => this.Fire(this.skipTrigger, new Step(PageId.Init, Direction.Start)));
                this.mediator.Register(MediatorMessage.ApplyCommand, this.CommandCallbackApply);
                this.mediator.Register<PageId>(
                    MediatorMessage.ApplyToCommand,
                    pageId =>
                    {
                        this.NavigateToPage(pageId);
                    });
                this.mediator.Register(MediatorMessage.MainWindowClosing, this.MainWindowClosingCallback);
                // The import and export handlers await their task, whose own catch blocks turn the
                // expected errors into message boxes.
                this.mediator.Register<string>(
                    MediatorMessage.ImportConfig,
                    async filePath => await this.ImportConfig(filePath).ConfigureAwait(false));
                this.mediator.Register<string>(
                    MediatorMessage.ExportConfig,
                    async filePath => await this.ExportConfig(filePath).ConfigureAwait(false));
            }));
        }

        /// <summary>
        /// Transition table: Init goes to Current on Configure, and Current goes to ValidateSkip or
        /// ValidateApply. Either validation state goes back to Current on Cancel or on to Next on
        /// Continue. Next goes to Current (Restart), Init (ReInit) or Exit. Actions bound with
        /// OnEntryFrom run only for the named trigger, so entering Current through Restart, for
        /// example, runs no action.
        /// </summary>
        private void ConfigureStateMachine()
        {
            this.Configure(SetupState.Init)
                .Permit(Trigger.Configure, SetupState.Current)
                .PermitReentry(Trigger.ReInit)
                .OnEntry(this.OnEntryInit);

            this.Configure(SetupState.Current)
                .Permit(Trigger.Skip, SetupState.ValidateSkip)
                .Permit(Trigger.Apply, SetupState.ValidateApply)
                .OnEntryFrom(Trigger.Cancel, this.OnEntryFromSkipValidateToCurrentCancel)
                .OnEntryFrom(Trigger.Configure, this.OnEntryFromInitToCurrentConfigure);

            // The async lambda is passed as a plain entry action, so it returns to Stateless at
            // its first incomplete await. Continue or an error dialog follows after the transition
            // into ValidateApply has finished.
            this.Configure(SetupState.ValidateApply)
                .Permit(Trigger.Cancel, SetupState.Current)
                .Permit(Trigger.Continue, SetupState.Next)
                .OnEntryFrom(
                    this.applyTrigger,
                    async step => await this.OnEntryFromCurrentToValidateApplyApply(step).ConfigureAwait(false));

            // Apply is also permitted here so that the save-changes dialog can turn a skip into a
            // save.
            this.Configure(SetupState.ValidateSkip)
                .Permit(Trigger.Cancel, SetupState.Current)
                .Permit(Trigger.Continue, SetupState.Next)
                .Permit(Trigger.Apply, SetupState.ValidateApply)
                .OnEntryFrom(this.skipTrigger, this.OnEntryFromCurrentToValidateSkipSkip);

            // Next is left by a trigger fired from its own entry action: Restart after showing a
            // page, ReInit when the target is the Init page, or Exit.
            this.Configure(SetupState.Next)
                .Permit(Trigger.Restart, SetupState.Current)
                .Permit(Trigger.ReInit, SetupState.Init)
                .Permit(Trigger.Exit, SetupState.Exit)
                .OnEntryFrom(
                    this.continueTrigger,
                    async step =>
                    {
                        try
                        {
                            await this.OnEntryFromValidateToNextContinue(step).ConfigureAwait(false);
                        }
                        catch (Exception ex)
                        {
                            // Any exception from saving, closing or navigating is shown as a
                            // critical error before it is rethrown.
                            this.HandleUnexpectedException(ex);
                            throw; // To prevent executing the rest of the editor specific triggers
                        }
                    });

            // Cancel is the only trigger permitted from Exit; entering it shuts the application
            // down.
            this.Configure(SetupState.Exit)
                .Permit(Trigger.Cancel, SetupState.Current)
                .OnEntry(this.OnStateExit);

            this.OnTransitioned(x =>
            {
                // Not used at the moment, can be used for logging.
            });

            // Triggers with no transition from the current state are logged as warnings instead of
            // raising Stateless's default exception.
            this.OnUnhandledTrigger(this.OnUnhandledTriggerCallback);
        }

        /// <summary>
        /// Writes the configuration file in the background and reports the file name and folder
        /// taken from the result's Name and DirectoryName. A SetupException with UnauthorizedAccess
        /// is followed by an ExportConfigReopen message carrying the fallback path from the
        /// application settings. Other exception types are not caught here.
        /// </summary>
        private async Task ExportConfig(string filePath)
        {
            try
            {
                var task = Task.Run(() => { return this.pageController.ExportConfigurationFile(filePath); });
                await this.HandleDelay(task);

                // Result is read only after HandleDelay has awaited the task, so reading it does
                // not block.
                var fileName = task.Result.Name;
                this.messageBoxService.ShowImportConfigurationMessage(
                    Localization.Resources.MessageBox_ExportConfig_Ok_Title,
                    string.Format(Localization.Resources.MessageBox_ExportConfig_Ok_Text, fileName),
                    string.Format(Localization.Resources.MessageBox_ExportConfig_Ok_CommentText, task.Result.DirectoryName),
                    false);
            }
            catch (Core.Exceptions.SetupException ex)
            {
                Logger.Error("An error occurred during exporting configuration.", ex);
                this.messageBoxService.ShowImportConfigurationMessage(ex.Title, ex.Message, string.Empty, true);
                if (ex.ErrorCode == ErrorCode.UnauthorizedAccess)
                {
                    this.mediator.NotifyColleagues(MediatorMessage.ExportConfigReopen, Settings.Default.ExportSettingsFallbackPath);
                }
            }
        }

        /// <summary>
        /// Closing counterpart of HandleSaveException, reached from the background save in
        /// SaveInBackgroundThenExit. The page is marked Error in the navigation. The dialog's
        /// change button fires Cancel and its skip button exits without saving. For a
        /// MinorSetupException, an apply button retries the save with false. There is no separate
        /// MajorSetupException branch, so that type gets the default change-or-skip error box.
        /// </summary>
        private void HandleClosingSaveException(Exception exception)
        {
            if (exception is SetupException setupException)
            {
                var navigationOptions = new NavigationOptions(this.applicationMode)
                {
                    PageId = this.pageController.Current.Id,
                    PageState = PageState.Error,
                };

                this.mediator.NotifyColleagues<NavigationOptions>(
                    MediatorMessage.UpdateNavigationStatus,
                    navigationOptions);

                if (setupException is MinorSetupException)
                {
                    this.messageBoxService.ShowErrorMessage(
                        setupException.Message,
                        setupException.Title,
                        setupException.CommentText,
                        this.CallbackErrorChange,
                        this.MainWindowClosingSkip,
                        () =>
                        {
                            this.MainWindowClosingApply(false);
                        });
                }
                else if (setupException is InputValidationSetupException)
                {
                    this.messageBoxService.ShowSkipWarningMessage(
                        setupException.Message,
                        setupException.Title,
                        setupException.CommentText,
                        this.CallbackErrorChange,
                        this.MainWindowClosingSkip,
                        MessageBoxCheckBoxType.None,
                        MessageBoxMode.Advanced);
                }
                else
                {
                    this.messageBoxService.ShowErrorMessage(
                        setupException.Message,
                        setupException.Title,
                        setupException.CommentText,
                        this.CallbackErrorChange,
                        this.MainWindowClosingSkip);
                }
            }
            else
            {
                this.HandleUnexpectedException(exception);
            }
        }

        /// <summary>
        /// Awaits a background task and shows the wait message only if the task outlasts DelayTime.
        /// WhenAny returns whichever finishes first. A save done in 50 ms returns the save task, no
        /// dialog appears, and any fault is rethrown from task.Exception. A save taking one second
        /// returns the delay, so the wait message opens, and the finally block closes it even when
        /// the awaited task throws.
        /// </summary>
        private async Task HandleDelay(Task task)
        {
            var whichTask = await Task.WhenAny(task, Task.Delay(DelayTime));

            if (task.Exception is not null)
            {
                // Flatten collapses nested AggregateExceptions, so callers catch the page's own
                // exception type, such as SetupException, and not the wrapper.
                throw task.Exception.Flatten().InnerException; // Rethrow any exceptions occurred in the task.
            }

            if (!whichTask.Equals(task))
            {
                this.messageBoxService.ShowWaitMessage();

                try
                {
                    // Awaiting a faulted task rethrows its first inner exception, so callers see
                    // the same types as on the fast path.
                    await task;
                }
                finally
                {
                    this.messageBoxService.CloseWaitMessage();
                }
            }
        }

        /// <summary>
        /// Marks the current page as Error in the navigation and picks a dialog by exception type.
        /// Every dialog offers change, which fires Cancel back to Current. Minor errors also offer
        /// skip and a retry through CallbackErrorApply, while major errors offer only change. Input
        /// validation errors and any other SetupException offer change or skip, where skip calls
        /// the page's Skip and continues to the step. Exceptions that are not a SetupException go
        /// to the critical error box.
        /// </summary>
        private void HandleSaveException(Exception exception, Step step)
        {
            if (exception is SetupException setupException)
            {
                var navigationOptions = new NavigationOptions(this.applicationMode)
                {
                    PageId = this.pageController.Current.Id,
                    PageState = PageState.Error,
                };

                this.mediator.NotifyColleagues<NavigationOptions>(
                    MediatorMessage.UpdateNavigationStatus,
                    navigationOptions);

                if (setupException is MinorSetupException)
                {
                    this.messageBoxService.ShowErrorMessage(
                        setupException.Message,
                        setupException.Title,
                        setupException.CommentText,
                        this.CallbackErrorChange,
                        () =>
                        {
                            this.CallbackErrorSkip(step);
                        },
                        async () =>
                        {
                            await this.CallbackErrorApply(step).ConfigureAwait(false);
                        });
                }
                else if (setupException is MajorSetupException)
                {
                    this.messageBoxService.ShowMajorErrorMessage(
                        setupException.Message,
                        setupException.Title,
                        setupException.CommentText,
                        this.CallbackErrorChange);
                }
                else if (setupException is InputValidationSetupException)
                {
                    this.messageBoxService.ShowSkipWarningMessage(
                        setupException.Message,
                        setupException.Title,
                        setupException.CommentText,
                        this.CallbackErrorChange,
                        () =>
                        {
                            this.CallbackErrorSkip(step);
                        },
                        MessageBoxCheckBoxType.None,
                        MessageBoxMode.Advanced);
                }
                else
                {
                    this.messageBoxService.ShowErrorMessage(
                        setupException.Message,
                        setupException.Title,
                        setupException.CommentText,
                        this.CallbackErrorChange,
                        () =>
                        {
                            this.CallbackErrorSkip(step);
                        });
                }
            }
            else
            {
                this.HandleUnexpectedException(exception);
            }
        }

        /// <summary>
        /// Logs the message and stack trace and shows a generic critical error with the exception
        /// text as comment. It fires no trigger, so the machine stays in whatever state it had
        /// reached.
        /// </summary>
        private void HandleUnexpectedException(Exception ex)
        {
            Logger.Error("An error occurred. Cause: '" + ex.Message + "'");
            Logger.Debug("StackTrace:" + Environment.NewLine + ex.StackTrace);
            this.messageBoxService.ShowErrorMessage(
                Localization.Resources.Common_Error_Critical_Description,
                Localization.Resources.Common_Error_Critical,
                ex.Message);
        }

        /// <summary>
        /// Imports a configuration file in the background, shows the per-item results modally and
        /// then jumps to the page named by the import results. A ConfigException shows its message
        /// and stops before the jump; other exception types propagate to the mediator handler.
        /// </summary>
        private async Task ImportConfig(string filePath)
        {
            try
            {
                var importTask = Task.Run(() => { return this.pageController.ImportConfig(filePath); });
                await this.HandleDelay(importTask);

                var importResults = importTask.Result;
                var viewModel = new ImportedConfigStatusViewModel(importResults);
                var importedConfigStatusWindow = new ImportedConfigStatusWindow { DataContext = viewModel };

                // Invoke blocks until the dialog closes, so the jump happens only afterwards; with
                // no dispatcher the dialog is skipped and the jump still runs.
                _ = Application.Current.Dispatcher?.Invoke(importedConfigStatusWindow.ShowDialog);

                this.JumpToPage(importResults.FollowUpPageId);
            }
            catch (Configuration.ConfigException ex)
            {
                this.messageBoxService.ShowErrorMessage(ex.Message, ex.Title, string.Empty);
            }
        }

        private void MainWindowClosingApply(bool throwError)
        {
            this.SaveInBackgroundThenExit(throwError);
        }

        /// <summary>
        /// With unsaved changes the user can discard and exit, save and then exit, or cancel;
        /// without changes the application exits directly.
        /// </summary>
        private void MainWindowClosingCallback()
        {
            if (this.pageController.Current.IsChanged)
            {
                this.messageBoxService.ShowSaveChangeMessage(this.MainWindowClosingSkip, () => { this.MainWindowClosingApply(true); }, this.CallbackSkipCancel);
            }
            else
            {
                this.MainWindowClosingSkip();
            }
        }

        /// <summary>
        /// Exit is requested through the mediator with ExitCommand and not through the Exit
        /// trigger.
        /// </summary>
        private void MainWindowClosingSkip()
        {
            this.mediator.NotifyColleagues(MediatorMessage.ExitCommand);
        }

        /// <summary>
        /// Jumps to any page. Leaving the Network page, or a page whose state is Complete, goes
        /// through Apply so the page is saved; any other page goes through Skip and is only
        /// checked. The target is always entered with Direction.Start.
        /// </summary>
        private void NavigateToPage(PageId pageId)
        {
            var trigger = this.pageController.Current.Id == PageId.Network || this.pageController.Current.PageState == PageState.Complete ? this.applyTrigger : this.skipTrigger;
            var step = new Step(pageId, Direction.Start);

            this.Fire(trigger, step);
        }

        /// <summary>
        /// Runs in state Next. It highlights the target in the navigation, moves the controller
        /// there and initialises the page with the step's direction. It then either re-enters Init
        /// (target Init) or shows the page, updates the stored setup flags and fires Restart to
        /// return to Current. A failure before Restart leaves the machine in Next and is reported
        /// by the wrapper in ConfigureStateMachine.
        /// </summary>
        private void NavigateToTheNextPage(Step step)
        {
            var navigationOptions = new NavigationOptions(this.applicationMode)
            {
                PageId = step.PageId,
            };
            this.mediator.NotifyColleagues<NavigationOptions>(MediatorMessage.UpdateNavigationSelection, navigationOptions);

            this.pageController.MoveTo(step.PageId);
            this.pageController.Current.Init(step.Direction);
            if (step.PageId == PageId.Init)
            {
                this.Fire(Trigger.ReInit);
            }
            else
            {
                this.navigationService.Navigate(this.pageController.Current.PageView);
                this.SetIsConfiguredWellState();
                this.ShowCongratulationsMessageBox(step);

                this.SetIsConfigurationCompletedValue(step);

                // Restart returns the machine to Current, ready for the next Skip or Apply.
                this.Fire(Trigger.Restart);
            }
        }

        /// <summary>
        /// First save attempt on Apply, made with true and run in the background behind the
        /// wait-message threshold. On success Continue moves to Next with the same Step. A
        /// SetupException leaves the machine in ValidateApply with a dialog whose buttons decide
        /// the next trigger; other exceptions are rethrown after the critical error box.
        /// </summary>
        private async Task OnEntryFromCurrentToValidateApplyApply(Step step)
        {
            try
            {
                var task = Task.Run(() => { this.pageController.Current.Save(true); }); // Should be non-blockable
                await this.HandleDelay(task);
                this.Fire(this.continueTrigger, step);
            }
            catch (Exception ex)
            {
                this.HandleSaveException(ex, step);

                if (ex is not SetupException)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// With unsaved changes the user chooses discard (check TryToSkip, then Skip and Continue),
        /// save (Apply into ValidateApply) or cancel (back to Current). Without changes only
        /// TryToSkip is checked, and Continue is fired directly without calling the page's Skip. A
        /// refused skip leaves the machine in ValidateSkip until a button of the warning dialog
        /// fires a trigger.
        /// </summary>
        private void OnEntryFromCurrentToValidateSkipSkip(Step nextStep)
        {
            if (this.pageController.Current.IsChanged)
            {
                this.messageBoxService.ShowSaveChangeMessage(() => { this.CallbackTrySkip(nextStep); }, () => { this.CallbackSkipApply(nextStep); }, this.CallbackSkipCancel);
            }
            else
            {
                if (this.TryToSkip(nextStep))
                {
                    this.Fire(this.continueTrigger, nextStep);
                }
            }
        }

        /// <summary>
        /// Leaves the Init page for the first configurable page. It switches the navigation to
        /// Pages, takes the controller's next page, initialises it with Direction.Start, makes it
        /// current and shows it. Next must return a page here, since its result is used without a
        /// null check.
        /// </summary>
        private void OnEntryFromInitToCurrentConfigure()
        {
            this.mediator.NotifyColleagues<NavigationType>(MediatorMessage.Navigation, NavigationType.Pages);

            var currentPage = this.pageController.Next();
            currentPage.Init(Direction.Start);
            this.pageController.MoveTo(currentPage.Id);

            this.navigationService.Navigate(currentPage.PageView);
        }

        /// <summary>
        /// ConfigureCommand is the message this class maps to the Configure trigger. It is sent
        /// before navigating so that a jump starting on the Init page can first reach Current,
        /// where Skip and Apply are permitted.
        /// </summary>
        private void JumpToPage(PageId pageId)
        {
            this.mediator.NotifyColleagues(MediatorMessage.ConfigureCommand);
            this.NavigateToPage(pageId);
        }

        private void OnEntryFromSkipValidateToCurrentCancel()
        {
            // Do nothing.
        }

        /// <summary>
        /// Entry work of Next, in order: save the configuration for the page being left, close that
        /// page, and start the backend check when leaving Network for another page. Then refresh
        /// the final overview, running the check there if it has never run, and update the status
        /// of the page being left when moving to its direct successor. Finally it exits or
        /// navigates. Save and close each go through HandleDelay, so a slow step shows the wait
        /// message.
        /// </summary>
        private async Task OnEntryFromValidateToNextContinue(Step step)
        {
            // Saving the configuration could be time consuming, so we create a wait message and execute it in a task.
            var saveTask = Task.Run(() => { this.pageController.SaveConfig(this.pageController.Current.Id); }); // Should be non-blockable
            await this.HandleDelay(saveTask);

            // Closing the page could be time consuming, so we create a wait message and execute it in a task.
            var closeTask = Task.Run(() => { this.pageController.Current.Close(); }); // Should be non-blockable
            await this.HandleDelay(closeTask);

            // Check for Backend Server Connection on first enter if Network page is closed.
            if (step.PageId != PageId.Network && this.pageController.Current.Id == PageId.Network)
            {
                this.StartBackendServerCheck();
            }

            if (step.PageId == PageId.FinalOverview)
            {
                this.pageController.UpdateFinalOverviewData();

                // Check for Backend Server Connection on first enter if Final Overview page is closed and skip it if it is started once from the network page.
                if (!this.pageController.BackendServerManager.IsExecutedOnce)
                {
                    this.StartBackendServerCheck();
                }
            }

            // Next() is read before MoveTo, so the target is compared with the page after the one
            // being left; a backward step or a jump to any other page skips the status update.
            if (step.PageId == this.pageController.Next()?.Id)
            {
                var navigationOptions = new NavigationOptions(this.applicationMode)
                {
                    PageId = this.pageController.Current.Id,
                    PageState = this.pageController.Current.PageState,
                };
                this.mediator.NotifyColleagues<NavigationOptions>(MediatorMessage.UpdateNavigationStatus, navigationOptions);
            }

            if (step.PageId == PageId.Exit)
            {
                this.Fire(Trigger.Exit);
            }
            else
            {
                this.NavigateToTheNextPage(step);
            }
        }

        private void OnEntryInit()
        {
            // Switches the navigation to Config mode and shows the Init page, which MoveTo makes
            // current.
            this.mediator.NotifyColleagues<NavigationType>(MediatorMessage.Navigation, NavigationType.Config);

            this.navigationService.Navigate(this.pageController.MoveTo(PageId.Init).PageView);
        }

        /// <summary>
        /// Conditional removes calls to this method from builds without the DEBUG symbol.
        /// </summary>
        [Conditional("DEBUG")]
        private void OnStateChanged(Transition transition)
        {
            Logger.InfoFormat("StateMachine transitioned from {0} -> {1} [{2}]", transition.Source, transition.Destination, transition.Trigger);
        }

        private void OnStateExit()
        {
            // Reached only by entering Exit, which Next fires for a Step whose target is
            // PageId.Exit.
            Application.Current.Shutdown();
        }

        private void OnUnhandledTriggerCallback(SetupState state, Trigger trigger)
        {
            Logger.WarnFormat($"No valid leaving transitions are permitted from state {state} for trigger {trigger}.");
        }

        /// <summary>
        /// Saves the current page on a thread-pool thread and requests exit only if the save
        /// returns normally. The task is not awaited, so the closing handler returns at once.
        /// Errors go to HandleClosingSaveException on that same background thread.
        /// </summary>
        private void SaveInBackgroundThenExit(bool throwError)
        {
            _ = Task.Run(() =>
            {
                // Closing the page could be time consuming, so we create one wait message and execute it in a task
                this.mediator.NotifyColleagues(MediatorMessage.ShowWaitMessage);

                try
                {
                    this.pageController.Current.Save(throwError);

                    this.mediator.NotifyColleagues(MediatorMessage.ExitCommand);
                }
                catch (Exception ex)
                {
                    this.HandleClosingSaveException(ex);
                }
            });
        }

        /// <summary>
        /// Marks the whole setup as completed when the target is the last page of the linked page
        /// order, and saves the flag only when it turns from false to true. The linked list must
        /// hold at least one page id, since Last is read without a check.
        /// </summary>
        private void SetIsConfigurationCompletedValue(Step step)
        {
            var lastPageId = this.pageController.LinkedPageIdList.Last.Value;
            if (step.PageId == lastPageId && !this.userSettingsService.CurrentData.IsConfigCompleted)
            {
                this.userSettingsService.CurrentData.IsConfigCompleted = true;
                this.userSettingsService.Save();
            }
        }

        /// <summary>
        /// Stores whether the setup is configured well. Nothing is written while the setup is
        /// configured and unchanged. Otherwise the stored value is isConfiguredWell only when no
        /// change happened. For example, (true, true, false) writes nothing, (true, true, true)
        /// stores false and (true, false, false) stores true.
        /// </summary>
        private void SetIsConfiguredWellState()
        {
            var (isConfiguredWell, isConfigured, isConfiguredWellChanged) = this.pageController.GetIsConfiguredWell();
            if (isConfiguredWellChanged || !isConfigured)
            {
                this.userSettingsService.CurrentData.IsConfiguredWell = isConfiguredWell && !isConfiguredWellChanged;
                this.userSettingsService.Save();
            }
        }

        private void ShowCongratulationsMessageBox(Step step)
        {
            // Shown at most once: after the first display on the final overview of a configured
            // setup, the persisted flag blocks it.
            if (step.PageId == PageId.FinalOverview && !this.userSettingsService.CurrentData.IsCongratulationsMessageBoxShown && this.pageController.GetIsConfigured())
            {
                this.messageBoxService.ShowCongratulationsInfo();
                this.userSettingsService.CurrentData.IsCongratulationsMessageBoxShown = true;
                this.userSettingsService.Save();
            }
        }

        /// <summary>
        /// The page's Skip is called before Continue moves on to Next, which still runs SaveConfig
        /// and Close for this page.
        /// </summary>
        private void SkipAndContinue(Step step)
        {
            this.pageController.Current.Skip();
            this.Fire(this.continueTrigger, step);
        }

        private void StartBackendServerCheck()
        {
            // The availability check runs on the thread pool and is not awaited, so navigation
            // continues at once.
            _ = Task.Run(() => { this.pageController.BackendServerManager.StartAvailabilityCheck(false); });
        }

        /// <summary>
        /// Asks the current page whether it may be left without saving; the page refuses by
        /// throwing a SetupException. The warning then shows a checkbox chosen by page group
        /// (Network or OnlineUpdate, StartKey or Vci, none otherwise) and offers change or a forced
        /// skip. Returning false tells the caller not to fire anything itself. Other exception
        /// types pass up to the caller.
        /// </summary>
        private bool TryToSkip(Step nextStep)
        {
            try
            {
                this.pageController.Current.TryToSkip();
                return true;
            }
            catch (SetupException ex)
            {
                var messageBoxCheckBoxType = MessageBoxCheckBoxType.None;

                if (this.pageController.Current.Id == PageId.Network || this.pageController.Current.Id == PageId.OnlineUpdate)
                {
                    messageBoxCheckBoxType = MessageBoxCheckBoxType.NetworkOrOnlineUpdate;
                }
                else if (this.pageController.Current.Id == PageId.StartKey || this.pageController.Current.Id == PageId.Vci)
                {
                    messageBoxCheckBoxType = MessageBoxCheckBoxType.StartKeyOrVci;
                }

                this.messageBoxService.ShowSkipWarningMessage(
                    ex.Message,
                    ex.Title,
                    ex.CommentText,
                    this.CallbackErrorChange,
                    () =>
                    {
                        this.CallbackErrorSkip(nextStep);
                    },
                    messageBoxCheckBoxType,
                    MessageBoxMode.AdvancedWithSkipCheckbox);

                return false;
            }
        }
    }
}
