using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.StateMachine
{
    /// <summary>
    /// A move of the wizard: the page to go to and the direction it is entered from.
    /// </summary>
    public class Step
    {
        public Step(PageId pageId, Direction direction)
        {
            PageId = pageId;
            Direction = direction;
        }

        public PageId PageId { get; }

        public Direction Direction { get; }
    }
}
