using System;
using System.Globalization;
using System.Windows.Data;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Gui
{
    /// <summary>
    ///     Definition of the <see cref="WidthWithoutScrollbarConverter" /> class.
    /// </summary>
    [ValueConversion(typeof(double), typeof(double))]
    public class WidthWithoutScrollbarConverter : IValueConverter
    {
        #region members

        private const double ScrollbarWithMarginWidth = 46;

        #endregion

        #region properties

        /// <summary>
        ///     Gets or sets a value indicating whether this instance is inverted.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance is inverted; otherwise, <c>false</c>.
        /// </value>
        public bool IsInverted { get; set; }

        #endregion

        #region methods

        /// <summary>
        ///     Converts the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var scrollbarRatio = IsInverted ? ScrollbarWithMarginWidth : -ScrollbarWithMarginWidth;
            double width;

            if (value is double)
                width = (double) value;
            else
                return value;

            return width + scrollbarRatio;
        }

        /// <summary>
        ///     Converts the back.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var scrollbarRatio = IsInverted ? ScrollbarWithMarginWidth : -ScrollbarWithMarginWidth;
            double width;

            if (value is double)
                width = (double) value;
            else
                return value;

            return width - scrollbarRatio;
        }

        #endregion
    }
}
