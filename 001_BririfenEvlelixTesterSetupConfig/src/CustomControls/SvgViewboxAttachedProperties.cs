/*
 * Lets XAML set an SvgViewbox's Source as a plain string through an attached property. Setting the
 * property runs OnSourceChanged, which turns the string into a Uri and assigns it to the viewbox.
 * On any other element the value is stored but has no effect.
 */
using SharpVectors.Converters;
using System;
using System.Windows;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.CustomControls
{
    public class SvgViewboxAttachedProperties : DependencyObject
    {
        #region Fields

        public static readonly DependencyProperty SourceProperty = DependencyProperty.RegisterAttached("Source", typeof(string), typeof(SvgViewboxAttachedProperties), new PropertyMetadata(null, OnSourceChanged));

        #endregion

        #region Methods

        public static string GetSource(DependencyObject obj)
        {
            return (string)obj.GetValue(SourceProperty);
        }

        public static void SetSource(DependencyObject obj, string value)
        {
            obj.SetValue(SourceProperty, value);
        }

        private static void OnSourceChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (obj is SvgViewbox viewbox)
            {
                var source = (string)e.NewValue;
                // Null, empty or whitespace-only strings clear the source. Any other string goes
                // to the Uri constructor, which throws unless it is an absolute URI.
                viewbox.Source = string.IsNullOrWhiteSpace(source) ? null : new Uri(source);
            }
        }

        #endregion
    }
}
