/*
 * A multi-value converter that hands the bound values on as a copy of their array and does not
 * convert back.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace patientcount.Converts
{
    public class ShortcutConvert : IMultiValueConverter
    {
        public object Convert(object[] values, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Clone makes a shallow copy: a new array that holds the same element references.
            return values.Clone();
        }

        public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
