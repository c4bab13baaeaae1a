/*
 * Shows a page modally, bound to a new MenuViewModel, whose "BaseStyleTest" resource is swapped
 * between two label styles according to the view model's Druckschrift flag. The swap runs at
 * construction and again on each switch toggle; on iOS a visible Zurueck control lets the user pop
 * the modal.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ErstesVerschriften.ViewModels;

namespace ErstesVerschriften.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuPage : ContentPage
    {
        public readonly MenuViewModel viewModel;

        public MenuPage()
        {
            InitializeComponent();
            // The view model must be set before ReloadStyle, which reads Druckschrift from it.
            BindingContext = viewModel = new MenuViewModel();

            // Other platforms keep whatever visibility the XAML gives Zurueck.
            if (Device.RuntimePlatform == Device.iOS) Zurueck.IsVisible = true;

            ReloadStyle();
        }

        public void ReloadStyle()
        {
            // Reads the flag's current value, so on toggle it relies on the binding having already
            // updated Druckschrift.
            if (viewModel.Druckschrift)
                Resources["BaseStyleTest"] = Resources["LabelFuturaStyleTest"];
            else
                Resources["BaseStyleTest"] = Resources["LabelGrundStyleTest"];
        }



        private void Button_OnClicked(object sender, EventArgs e)
        {
            RemovePage();
        }

        private async void RemovePage()
        {
            // Pops the top modal page.
            await Navigation.PopModalAsync();
        }

        private void Switch_Toggled(object sender, ToggledEventArgs e)
        {
            ReloadStyle();
        }
    }
}
