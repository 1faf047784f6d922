/*
 * Picks a button Style for a multi-binding. The first bound value is the element whose resources
 * are searched. The second is a MessageBoxButtonType that selects one of three style keys.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox
{
    public class ButtonStyleConverter : IMultiValueConverter
    {
        private const string ButtonImageStyleName = "ImageButtonStyle";
        private const string ButtonImageTextStyleName = "TextAndImageImageButtonStyle";
        private const string ButtonTextStyleName = "TextImageButtonStyle";

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns null when the first value is not a FrameworkElement, or when the button type
            // is null or DependencyProperty.UnsetValue, which WPF passes while a binding has no
            // value yet.
            if (!(values[0] is FrameworkElement resourcesContainer) ||
                values[1] == null ||
                values[1] == DependencyProperty.UnsetValue)
            {
                return null;
            }

            var messageBoxButtonType = (MessageBoxButtonType)values[1];

            string styleName;
            switch (messageBoxButtonType)
            {
                case MessageBoxButtonType.Text:
                    styleName = ButtonTextStyleName;
                    break;

                case MessageBoxButtonType.Image:
                    styleName = ButtonImageStyleName;
                    break;

                case MessageBoxButtonType.TextImage:
                    styleName = ButtonImageTextStyleName;
                    break;

                default:
                    styleName = string.Empty;
                    break;
            }
            // TryFindResource searches the element, its ancestors and the application resources,
            // and gives null instead of throwing when the key is missing. The as cast also turns a
            // resource that is not a Style into null.
            return resourcesContainer.TryFindResource(styleName) as Style;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
