/*
 * Holds the navigation settings for one page: the page, its PageState, the application mode, and
 * whether skip and apply are enabled. Value equality compares only PageId, IsSkipEnabled and
 * PageState, so ApplicationMode and IsApplyEnabled affect neither Equals nor GetHashCode.
 */
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Navigation
{
    public class NavigationOptions
    {
        private const int HashCalculationValue = 17;

        public NavigationOptions(ConfigAssistMode applicationMode)
        {
            ApplicationMode = applicationMode;
        }

        public ConfigAssistMode ApplicationMode { get; }
        public bool IsApplyEnabled { get; set; } = true;
        /// <summary>
        /// True for the Network, OnlineUpdate, StartKey, Vci and VehicleNetwork pages, and for
        /// Connections only in XdPad2WithXdVci mode. It does not read IsApplyEnabled.
        /// </summary>
        public bool IsApplyFunctionEnabled
        {
            get
            {
                var isXpad2Connection = PageId == PageId.Connections &&
                                        ApplicationMode == ConfigAssistMode.XdPad2WithXdVci;
                                     
                var hasApplyButton = PageId == PageId.Network ||
                                     PageId == PageId.OnlineUpdate ||
                                     PageId == PageId.StartKey ||
                                     PageId == PageId.Vci ||
                                     PageId == PageId.VehicleNetwork;

                return isXpad2Connection || hasApplyButton;
            }
        }

        public bool IsSkipEnabled { get; set; } = true;
        public PageId PageId { get; set; }
        public PageState PageState { get; set; }

        public override bool Equals(object obj)
        {
            var isObjectEqual = false;

            if (obj != null)
            {
                // An object that is not NavigationOptions becomes null through as, so the typed
                // overload returns false.
                isObjectEqual = Equals(obj as NavigationOptions);
            }

            return isObjectEqual;
        }

        public bool Equals(NavigationOptions obj)
        {
            var isObjectEqual = false;

            if (obj != null)
            {
                isObjectEqual = PageId == obj.PageId &&
                                IsSkipEnabled == obj.IsSkipEnabled &&
                                PageState == obj.PageState;
            }

            return isObjectEqual;
        }

        public override int GetHashCode()
        {
            // Uses the same three fields as Equals, so equal options hash equally. With seed 17,
            // hash = ((17*17 + h(PageId))*17 + h(IsSkipEnabled))*17 + h(PageState). In the default
            // unchecked context, overflow wraps instead of throwing.
            var hash = HashCalculationValue;
            hash = hash * HashCalculationValue + PageId.GetHashCode();
            hash = hash * HashCalculationValue + IsSkipEnabled.GetHashCode();
            hash = hash * HashCalculationValue + PageState.GetHashCode();
            return hash;
        }
    }
}
