using System;
using System.Globalization;
using System.Windows.Data;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.OnlineUpdate.Enumerations;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Gui
{
    /// <summary>
    /// XUS Mode To Boolean Converter
    /// </summary>
    public class XusModeToBooleanConverter : IValueConverter
    {
        /// <summary>
        /// Converts the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is XusMode actualModeValue)
            {
                if (parameter is XusMode modeParam)
                {
                    return actualModeValue == modeParam;
                }
            }

            return false;
        }

        /// <summary>
        /// Converts the back.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool actualValue)
            {
                if (actualValue)
                {
                    if (parameter is XusMode modeParam)
                    {
                        return modeParam;
                    }
                }
            }

            return null;
        }
    }
}
