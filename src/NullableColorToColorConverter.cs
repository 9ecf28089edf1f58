/*
 * Converts a nullable Color to a plain Color for bindings, with null becoming Transparent.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;

namespace SynoDor
{
	class NullableColorToColorConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			Color? color = (Color?)value;

			if (value == null) color = Colors.Transparent;

			return color.Value;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// A value that isn't a Color comes back as null.
			return (value as Color?);
		}
	}
}
