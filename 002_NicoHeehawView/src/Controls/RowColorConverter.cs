/*
 * Binding converter that gives a row a sky-blue to transparent gradient at 45 degrees when the
 * value is the integer 0 or a string found in the history setting, and returns null otherwise.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;
using NicoHeehaw.Framework.Manager;

namespace NicoHeehaw.View.Controls
{
	public class RowColorConverter:IValueConverter
	{
		public Object Convert(Object value, Type targetType
			, Object parameter, System.Globalization.CultureInfo culture)
		{
			bool contain = false;
			
			if (value is int)
			{
				contain = (int)value == 0;
		}
			else if (value is string)
			{
				contain = SettingManager.History.Contains((String)value);
			}
			else
			{
				contain = false;
			}

			if (contain)
			{
				return new LinearGradientBrush(Colors.SkyBlue, Colors.Transparent, 45);
			}
			return null;

		}
		public Object ConvertBack(Object value, Type targetType
			, Object parameter, System.Globalization.CultureInfo culture)
		{
			// Only one-way conversion is supported.
			throw new NotSupportedException();
		}

	}
}
