/*
 * Chooses the proxy summary template from a ProxyInfo item. The checks run in fixed priority:
 * auto-detect first, then a non-blank script, then enabled, and otherwise the no-proxy template.
 * For example, AutoDetect true together with a script set gives the auto-detect template. A null
 * item gives the no-proxy template.
 */
using System.Windows;
using System.Windows.Controls;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.FinalOverview.Templates
{
    internal class FinalOverviewTemplateProxySelector : DataTemplateSelector
    {
        private const string TemplateNoProxyName = "templateNoProxy";
        private const string TemplateProxyAutoDetectName = "templateProxyAutoDetect";
        private const string TemplateProxyEnabledName = "templateProxyEnabled";
        private const string TemplateProxyScriptName = "templateProxyScript";

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var presenter = container as ContentPresenter;
            var proxyInfo = (ProxyInfo) item;
            var templateName = TemplateNoProxyName;
            if (item != null && proxyInfo != null)
            {
                if (proxyInfo.AutoDetect)
                {
                    templateName = TemplateProxyAutoDetectName;
                }
                else if (!string.IsNullOrWhiteSpace(proxyInfo.AutoScript))
                {
                    templateName = TemplateProxyScriptName;
                }
                else if (proxyInfo.IsEnabled)
                {
                    templateName = TemplateProxyEnabledName;
                }
            }

            // Only a ContentPresenter container can look up the template; any other container
            // yields null.
            return presenter?.FindResource(templateName) as DataTemplate;
        }
    }
}
