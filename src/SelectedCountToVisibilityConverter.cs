/*
 * Turns a count into a Visibility: zero collapses the element, and any other count or null shows
 * it. Converting back is unsupported.
 */
using System;
using System.Windows;

using System.Windows.Data;

namespace SynoDor
{
	class SelectedCountToVisibilityConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value != null)
			{
				// The value must be a boxed int; any other type throws on unboxing.
				return (int)value == 0 ? Visibility.Collapsed : Visibility.Visible;
			}

			return Visibility.Visible;
		}
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
