/*
 * Lets the user say at startup whether a VCI is used with this PC when the mode is
 * OpenShellWithUnknownVci. The choice runs the mode's batch file from the settings with elevated
 * rights through the setup service, as App does for a known mode, and then hands the chosen mode
 * to the startup callback; when the service fails, the startup error window is shown instead.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Exceptions;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Service;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Properties;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist
{
    public partial class OpenShellModeWindow : Window
    {
        private readonly IConfigAssistServiceHelper configAssistServiceHelper;
        private readonly Action<ConfigAssistMode> proceed;

        public OpenShellModeWindow(Action<ConfigAssistMode> proceed, IMessageBoxService messageBoxService, IConfigAssistServiceHelper configAssistServiceHelper)
        {
            this.InitializeComponent();
            this.proceed = proceed;
            this.configAssistServiceHelper = configAssistServiceHelper;
        }

        private async Task ProceedWithMode(ConfigAssistMode mode, string batchFilePath)
        {
            this.ButtonPanel.Visibility = Visibility.Collapsed;
            this.TextBlock.Text = Localization.Resources.MessageBox_OpenShell_Script_Waiting;
            try
            {
                await Task.Run(() => this.configAssistServiceHelper.ExecuteFileWithPrivilegedRightsOnStartup(batchFilePath));
                this.proceed(mode);
            }
            catch (SetupException ex)
            {
                ((App)Application.Current).ShowStartupErrorWindow(ex);
            }

            this.Close();
        }

        private async void OnSimulationClick(object sender, RoutedEventArgs e)
        {
            await this.ProceedWithMode(ConfigAssistMode.OpenShellWithoutVci, Settings.Default.ConfigAssistModeSimulationBatch);
        }

        private async void OnVciClick(object sender, RoutedEventArgs e)
        {
            await this.ProceedWithMode(ConfigAssistMode.OpenShellWithXdVci, Settings.Default.ConfigAssistModeXdVciBatch);
        }
    }
}
