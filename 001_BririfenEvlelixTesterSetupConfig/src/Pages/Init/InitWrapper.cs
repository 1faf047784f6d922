/*
 * The wizard's start page (PageId.Init): the page controller creates it first and the state machine
 * returns to it on Home. Its view is the empty InitPage; the main window shows the start template over
 * it. It holds no configuration, so saving, skipping and closing do nothing, and going back is not
 * allowed because no page lies before it.
 */
using System.Windows.Controls;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.StateMachine;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Init
{
    public class InitWrapper : ISetupPage
    {
        private readonly InitPage initPage = new InitPage();

        /// <summary>
        /// Takes the arguments every page gets from the page creation manager; the start page shows
        /// nothing that depends on them.
        /// </summary>
        public InitWrapper(IMessageBoxService messageBoxService, ConfigAssistMode applicationMode)
        {
        }

        public bool BackwardAllowed => false;

        public bool ForwardAllowed => true;

        public PageId Id => PageId.Init;

        public bool IsChanged => false;

        public PageState PageState => PageState.Info;

        public Page PageView => this.initPage;

        public void Close()
        {
        }

        public void Init(Direction direction)
        {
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
