/*
 * Chooses the LAN summary template from a boolean item: true or null gives the manual template,
 * and false gives the automatic one. The template is looked up by key from the ContentPresenter's
 * resources, and any other container yields null.
 */
using System.Windows;
using System.Windows.Controls;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.FinalOverview.Templates
{
    internal class FinalOverviewTemplateLanSelector : DataTemplateSelector
    {
        private const string TemplateLanAutomaticName = "templateLanAutomatic";
        private const string TemplateLanManuallyName = "templateLanManually";

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var presenter = container as ContentPresenter;
            // A null item is treated like true, so it gets the manual template.
            var templateName = item == null || (bool) item ? TemplateLanManuallyName : TemplateLanAutomaticName;
            return presenter?.FindResource(templateName) as DataTemplate;
        }
    }
}
