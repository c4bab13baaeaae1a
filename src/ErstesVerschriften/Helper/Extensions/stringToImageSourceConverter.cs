using System;
using System.Globalization;
using System.Reflection;
using Xamarin.Forms;

namespace ErstesVerschriften.Helper.Extensions
{
    /// <summary>
    /// Turns the name of an embedded resource of this assembly into an ImageSource; null stays null.
    /// </summary>
    public class stringToImageSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is string name ? ImageSource.FromResource(name, typeof(stringToImageSourceConverter).GetTypeInfo().Assembly) : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
