/*
 * Plugs the supply overview into the setup page flow as an informational page that can be left in
 * either direction and has nothing to save. It builds the page view once and binds a new view
 * model for the given mode. On each entry it tells the mediator how to set the skip and apply
 * buttons.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.SupplyOverview
{
    using System.Windows.Controls;

    using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
    using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf;
    using Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox;
    using Bririfen.Evlelix.TesterSetup.ConfigAssist.StateMachine;

    public class SupplyOverviewWrapper : ISetupPage
    {
        private readonly IMediator<MediatorMessage> mediator;
        private readonly IMessageBoxService messageBoxService;

        private readonly SupplyOverviewPage supplyOverviewPage =
            new SupplyOverviewPage();

        public PageState PageState { get; } = PageState.Info;

        public SupplyOverviewWrapper(IMediator<MediatorMessage> mediator, IMessageBoxService messageBoxService, ConfigAssistMode applicationMode)
        {
            this.mediator = mediator;
            this.messageBoxService = messageBoxService;

            // The view model gets the same message box service, which it uses to open the overview
            // box.
            this.supplyOverviewPage.DataContext = new SupplyOverviewViewModel(messageBoxService, applicationMode);
        }

        public bool BackwardAllowed => true;

        public bool ForwardAllowed => true;

        public PageId Id => PageId.SupplyOverview;

        public bool IsChanged => false;

        public Page PageView => this.supplyOverviewPage;

        public void Close()
        {
        }

        public void Init(Direction direction)
        {
            // Sent on every entry whatever the direction; by the message name, the tuple disables
            // skip and enables apply for this page.
            this.mediator.NotifyColleagues(
                MediatorMessage.SetSkipAndApplyButtonsEnabled,
                (false, true, PageId.SupplyOverview));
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
