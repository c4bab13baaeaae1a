/*
 * Page code-behind whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ErstesVerschriften.ViewModels;

namespace ErstesVerschriften.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AboutPage : ContentPage
	{
		public AboutPage()
		{
			// Builds the controls defined in XAML; they cannot be used before this call.
			InitializeComponent();
		}
	}
}
