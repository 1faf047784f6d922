/*
 * Wires the tester information page into the setup page flow as an informational step with nothing
 * to save or skip. The page view is built once with a view model for the given mode. Each entry
 * asks the mediator to set the skip and apply buttons for this page.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.TesterInformation
{
    using System.Windows.Controls;

    using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
    using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf;
    using Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox;
    using Bririfen.Evlelix.TesterSetup.ConfigAssist.StateMachine;

    public class TesterInformationWrapper : ISetupPage
    {
        private readonly IMediator<MediatorMessage> mediator;

        private readonly TesterInformationPage testerInformationPage =
            new TesterInformationPage();

        public PageState PageState { get; } = PageState.Info;

        public TesterInformationWrapper(IMediator<MediatorMessage> mediator, IMessageBoxService messageBoxService, ConfigAssistMode applicationMode)
        {
            this.mediator = mediator;

            // The message box service goes only to the view model; the wrapper keeps no reference
            // to it.
            this.testerInformationPage.DataContext = new TesterInformationViewModel(messageBoxService, applicationMode);
        }

        public bool BackwardAllowed => true;

        public bool ForwardAllowed => true;

        public PageId Id => PageId.TesterInformation;

        public bool IsChanged => false;

        public Page PageView => this.testerInformationPage;

        public void Close()
        {
        }

        public void Init(Direction direction)
        {
            // Raised on each entry regardless of direction, with this page's id so the receiver
            // can tell which page asked.
            this.mediator.NotifyColleagues(
                MediatorMessage.SetSkipAndApplyButtonsEnabled,
                (false, true, PageId.TesterInformation));
        }

        public void InitOnce()
        {
        }

        public void Save(bool throwError)
        {
        }

        public void Skip()
        {
        }

        public void TryToSkip()
        {
        }
    }
}
