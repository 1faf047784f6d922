/*
 * Wraps the tips and tricks page as a setup page that always allows both directions, never reports
 * changes and is shown in the info state. The view and its view model are created in the
 * constructor, so the links XML at the configured path is read once per wrapper. Init only sends
 * the mediator SetSkipAndApplyButtonsEnabled with false, true and this page's id, whatever the
 * direction.
 */
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Properties;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.StateMachine;
using System.IO;
using System.Windows.Controls;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.TipsAndTricks
{
    public class TipsAndTricksWrapper : ISetupPage
    {
        private readonly IMediator<MediatorMessage> mediator;

        private readonly TipsAndTricksPage view;

        public TipsAndTricksWrapper(IMediator<MediatorMessage> mediator)
        {
            this.mediator = mediator;
            view = new TipsAndTricksPage()
            {
                DataContext = new TipsAndTricksPageViewModel(Path.GetFullPath(Settings.Default.LinksXmlPath))
            };
        }

        public bool BackwardAllowed => true;

        public bool ForwardAllowed => true;

        public PageId Id => PageId.TipsAndTricks;

        public bool IsChanged => false;

        public PageState PageState => PageState.Info;

        public Page PageView => view;

        public void Close()
        {
        }

        public void Init(Direction direction)
        {
            mediator.NotifyColleagues(
                MediatorMessage.SetSkipAndApplyButtonsEnabled, (false, true, PageId.TipsAndTricks));
        }

        public void InitOnce()
        {
        }

        /// <summary>
        /// Does nothing, like Close, InitOnce, Skip and TryToSkip, because this page holds no
        /// settings to save or skip.
        /// </summary>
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
