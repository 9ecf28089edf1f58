/*
 * Converts between a nullable Color and a SolidColorBrush for WPF bindings. A null value maps to
 * Transparent in both directions.
 */
using System;
using System.Windows.Data;

using System.Windows.Media;

namespace SynoDor
{
	class ColorToSolidColorBrushConverter	: IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			Color? color = (Color?)value;

			// If our value is null, we're the default color, which is Transparent
			if (value == null) color = Colors.Transparent;

			return new SolidColorBrush(color.Value);
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value == null) return Colors.Transparent;
			
			// Hands back the brush's Color rather than a brush; a null input has already returned
			// Transparent.
			return (value as SolidColorBrush).Color;
		}
	}
}
