/*
 * Adds or removes a WPF Grid child only after checking whether it is present. Adding twice leaves
 * one entry, and removing an absent child does nothing.
 */
using System.Windows;
using System.Windows.Controls;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.ExtensionMethods
{
	public static class GridExtensionMethods
	{
		public static void AddChild(this Grid parent, UIElement child)
		{
			if (!parent.Children.Contains(child))
			{
				parent.Children.Add(child);
			}
		}

		public static void RemoveChild(this Grid parent, UIElement child)
		{
			if (parent.Children.Contains(child))
			{
				parent.Children.Remove(child);
			}
		}
	}
}
