/*
 * Binds the page to a view model that receives the page's navigation, then on each appearance
 * trims the Android toolbar before letting the view model react.
 */
using ErstesVerschriften.ViewModels;
using Xamarin.Forms;

namespace ErstesVerschriften.Views
{
    public partial class ItemsPage : ContentPage
    {
        ItemsViewModel viewModel;

        public ItemsPage()
        {
            InitializeComponent();

            // The view model is also kept in the field so that OnAppearing can call it.
            BindingContext = viewModel = new ItemsViewModel(Navigation)
            {
                currentChapter = 0, // start screen of the app
                currentPage = 0 // start screen of the app
            };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (Device.RuntimePlatform == "Android")
            {
                // Only the first item is removed, and only while more than one exists, so repeated
                // appearances never empty the toolbar.
                if(ToolbarItems.Count > 1)
                {
                    ToolbarItems.RemoveAt(0);
                }
            }

            viewModel.OnAppearing();
        }
    }
}
