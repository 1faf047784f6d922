/*
 * Chooses the DataTemplate for a message box from its MessageBoxMode by resource key. The lookup
 * goes through the ContentPresenter that hosts the content.
 */
using System.Windows;
using System.Windows.Controls;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox
{
    public class MessageBoxTemplateSelector : DataTemplateSelector
    {
        private const string TemplateAdvancedCustomName = "templateAdvancedCustom";
        private const string TemplateAdvancedName = "templateAdvanced";
        private const string TemplateSimpleName = "templateSimple";

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var presenter = container as ContentPresenter;
            string templateKey;

            // A null item, and any mode other than Simple or AdvancedCustom, falls back to the
            // advanced template. A non-null item that is not a MessageBoxMode makes the unboxing
            // cast throw.
            if (item != null)
            {
                switch ((MessageBoxMode)item)
                {
                    case MessageBoxMode.Simple:
                        templateKey = TemplateSimpleName;
                        break;

                    case MessageBoxMode.AdvancedCustom:
                        templateKey = TemplateAdvancedCustomName;
                        break;

                    default:
                        templateKey = TemplateAdvancedName;
                        break;
                }
            }
            else
            {
                templateKey = TemplateAdvancedName;
            }

            // FindResource throws when the key is not in the presenter's resource chain. A
            // container that is not a ContentPresenter yields null.
            return presenter?.FindResource(templateKey) as DataTemplate;
        }
    }
}
