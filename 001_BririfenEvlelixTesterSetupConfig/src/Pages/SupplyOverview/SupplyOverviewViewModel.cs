/*
 * Backs the supply overview by choosing, from the application mode, which items the delivery
 * contains and which of four content sections is shown. The constructor fixes the mode, wires the
 * open and close commands and sets exactly one visibility flag, so later reads see a fixed state.
 * Opening hands this same object to the message box service, so the box binds to the item list and
 * the flags computed here. Closing is driven by the box itself, which is passed in as the command
 * parameter.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.SupplyOverview
{
    using System.ComponentModel;   
    using System.Windows;
    using System.Windows.Input;

    using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
    using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf.Mvvm;
    using Bririfen.Evlelix.TesterSetup.ConfigAssist.Localization;
    using Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox;

    internal class SupplyOverviewViewModel : ViewModel
    {
        /// <summary>
        /// Used only by OpenCallback to show the overview box.
        /// </summary>
        private readonly IMessageBoxService messageBoxService;

        /// <summary>
        /// Each of the four flags starts Collapsed; SetMessageBoxContentVisibility turns exactly
        /// one to Visible, and it runs only from the constructor, so the flags do not change after
        /// construction.
        /// </summary>
        public Visibility ContentVisibilityDefault { get; private set; } = Visibility.Collapsed;

        public Visibility ContentVisibilityOpenShellXdVci { get; private set; } = Visibility.Collapsed;

        public Visibility ContentVisibilityXdPad { get; private set; } = Visibility.Collapsed;

        public Visibility ContentVisibilityXdPad2 { get; private set; } = Visibility.Collapsed;

        public SupplyOverviewViewModel(IMessageBoxService messageBoxService, ConfigAssistMode applicationMode)
        {
            this.messageBoxService = messageBoxService;

            // The mode must be set before SetMessageBoxContentVisibility runs at the end, since
            // that switch reads it.
            this.ApplicationMode = applicationMode;

            this.OpenCommand = new RelayCommand(this.OpenCallback);
            // The parameter is the MessageBoxControl that triggers the close; the lambda just
            // forwards it.
            this.CloseCommand = new RelayCommand<MessageBoxControl>(
                (messageBox) =>
                {
                    this.CloseCallback(messageBox);
                });

            this.SetMessageBoxContentVisibility();
        }

        public ConfigAssistMode ApplicationMode { get; }

        public ICommand CloseCommand { get; }

        public ICommand OpenCommand { get; }

        /// <summary>
        /// Builds a new array on each read, with resource text resolved at that moment. Both open
        /// shell modes share one list; any mode not named here, including values outside the enum,
        /// gets the single manual entry. Keep this mapping in step with
        /// SetMessageBoxContentVisibility, which switches on the same cases.
        /// </summary>
        public SupplyOverviewItem[] SupplyItemsArray =>
            this.ApplicationMode switch
            {
                ConfigAssistMode.XdPadWithXdVci => GetSupplyItemsArrayXdPad(),
                ConfigAssistMode.XdPad2WithXdVci => GetSupplyItemsArrayXdPad2(),
                ConfigAssistMode.OpenShellWithXdVci => GetSupplyItemsArrayOpenShellXdVci(),
                ConfigAssistMode.OpenShellWithoutRelease => GetSupplyItemsArrayOpenShellXdVci(),
                _ => SupplyItemsArrayOpenShellPassThrough()
            };

        /// <summary>
        /// Five entries. Counter strings are literals, so inserting an item means renumbering the
        /// ones after it by hand.
        /// </summary>
        private static SupplyOverviewItem[] GetSupplyItemsArrayOpenShellXdVci()
        {
            return new[]
            {
                new SupplyOverviewItem
                {
                    Counter = "1.", Description = Resources.SupplyOverview_DescriptionVCI
                },
                new SupplyOverviewItem
                {
                    Counter = "2.", Description = Resources.SupplyOverview_DescriptionWiFiStick
                },
                new SupplyOverviewItem
                {
                    Counter = "3.", Description = Resources.SupplyOverview_DescriptionObdCable
                },
                new SupplyOverviewItem
                {
                    Counter = "4.", Description = Resources.SupplyOverview_DescriptionUsbCable
                },
                new SupplyOverviewItem
                {
                    Counter = "5.", Description = Resources.SupplyOverview_DescriptionManual
                }
            };
        }

        /// <summary>
        /// Ten entries, the longest list; the last counter has two digits, "10.".
        /// </summary>
        private static SupplyOverviewItem[] GetSupplyItemsArrayXdPad()
        {
            return new[]
            {
                new SupplyOverviewItem
                {
                    Counter = "1.", Description = Resources.SupplyOverview_DescriptionDiagnosisPad
                },
                new SupplyOverviewItem
                {
                    Counter = "2.", Description = Resources.SupplyOverview_DescriptionVCI
                },
                new SupplyOverviewItem
                {
                    Counter = "3.", Description = Resources.SupplyOverview_DescriptionPowerSupply
                },
                new SupplyOverviewItem
                {
                    Counter = "4.", Description = Resources.SupplyOverview_DescriptionObdCable
                },
                new SupplyOverviewItem
                {
                    Counter = "5.", Description = Resources.SupplyOverview_DescriptionUsbCable
                },
                new SupplyOverviewItem
                {
                    Counter = "6.", Description = Resources.SupplyOverview_DescriptionBluRayRom
                },
                new SupplyOverviewItem
                {
                    Counter = "7.", Description = Resources.SupplyOverview_DescriptionCableAdapter8
                },
                new SupplyOverviewItem
                {
                    Counter = "8.", Description = Resources.SupplyOverview_DescriptionCableAdapter14
                },
                new SupplyOverviewItem
                {
                    Counter = "9.", Description = Resources.SupplyOverview_DescriptionCableAdapter38
                },
                new SupplyOverviewItem
                {
                    Counter = "10.", Description = Resources.SupplyOverview_DescriptionManual
                }
            };
        }

        /// <summary>
        /// Like the first pad list but with a different pad description and without the disc drive
        /// and cable adapters, giving six entries.
        /// </summary>
        private static SupplyOverviewItem[] GetSupplyItemsArrayXdPad2()
        {
            return new[]
            {
                new SupplyOverviewItem
                {
                    Counter = "1.", Description = Resources.SupplyOverview_DescriptionDiagnosisPad_Kit4
                },
                new SupplyOverviewItem
                {
                    Counter = "2.", Description = Resources.SupplyOverview_DescriptionVCI
                },
                new SupplyOverviewItem
                {
                    Counter = "3.", Description = Resources.SupplyOverview_DescriptionPowerSupply
                },
                new SupplyOverviewItem
                {
                    Counter = "4.", Description = Resources.SupplyOverview_DescriptionObdCable
                },
                new SupplyOverviewItem
                {
                    Counter = "5.", Description = Resources.SupplyOverview_DescriptionUsbCable
                },
                new SupplyOverviewItem
                {
                    Counter = "6.", Description = Resources.SupplyOverview_DescriptionManual
                }
            };
        }

        /// <summary>
        /// Fallback list with a single entry, the manual, numbered "1.".
        /// </summary>
        private static SupplyOverviewItem[] SupplyItemsArrayOpenShellPassThrough()
        {
            return new[]
            {
                new SupplyOverviewItem
                {
                    Counter = "1.", Description = Resources.SupplyOverview_DescriptionManual
                }
            };
        }

        /// <summary>
        /// Asks the box to close itself; the view model holds no other reference to it.
        /// </summary>
        private void CloseCallback(MessageBoxControl messageBox)
        {
            messageBox.RequestClose();
        }

        /// <summary>
        /// Passes this instance as the box content, so the box shows SupplyItemsArray and the
        /// section chosen at construction.
        /// </summary>
        private void OpenCallback()
        {
            this.messageBoxService.ShowSupplyOverviewInfo(this);
        }

        private void SetMessageBoxContentVisibility()
        {
            // Example: XdPad2WithXdVci makes ContentVisibilityXdPad2 Visible and leaves the other
            // three Collapsed. Both open shell modes share one flag, matching the shared item list
            // above.
            switch (this.ApplicationMode)
            {
                case ConfigAssistMode.XdPadWithXdVci:
                    this.ContentVisibilityXdPad = Visibility.Visible;
                    break;
                case ConfigAssistMode.XdPad2WithXdVci:
                    this.ContentVisibilityXdPad2 = Visibility.Visible;
                    break;
                case ConfigAssistMode.OpenShellWithXdVci:
                case ConfigAssistMode.OpenShellWithoutRelease:
                    this.ContentVisibilityOpenShellXdVci = Visibility.Visible;
                    break;
                default:
                    // Any other mode, mirroring the fallback in SupplyItemsArray.
                    this.ContentVisibilityDefault = Visibility.Visible;
                    break;
            }
        }
    }
}
