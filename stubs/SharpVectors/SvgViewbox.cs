// Stand-in for the SharpVectors SVG viewbox (not served by any registry here): a plain Viewbox that
// holds the Uri of its SVG source; it renders no SVG, so the box stays empty.
using System;
using System.Windows;
using System.Windows.Controls;

namespace SharpVectors.Converters
{
    public class SvgViewbox : Viewbox
    {
        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register(nameof(Source), typeof(Uri), typeof(SvgViewbox), new FrameworkPropertyMetadata(null));

        public Uri Source
        {
            get => (Uri)this.GetValue(SourceProperty);
            set => this.SetValue(SourceProperty, value);
        }
    }
}
