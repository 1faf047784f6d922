/*
 * Chooses the WLAN summary template from a boolean item: true or null gives the manual template,
 * and false gives the automatic one. The lookup goes through the ContentPresenter's resources, and
 * any other container yields null.
 */
using System.Windows;
using System.Windows.Controls;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.FinalOverview.Templates
{
    internal class FinalOverviewTemplateWlanSelector : DataTemplateSelector
    {
        private const string TemplateWlanAutomaticName = "templateWlanAutomatic";
        private const string TemplateWlanManuallyName = "templateWlanManually";

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var presenter = container as ContentPresenter;
            // A null item is treated like true, so it gets the manual template.
            var templateName = item == null || (bool) item ? TemplateWlanManuallyName : TemplateWlanAutomaticName;
            return presenter?.FindResource(templateName) as DataTemplate;
        }
    }
}
