/*
 * Shows the items of an ItemsViewModel, bound as the page's context, and opens a description page
 * for a tapped item. That page gets the item's 1-based position in the list and the view model's
 * current chapter.
 */
using ErstesVerschriften.Models;
using ErstesVerschriften.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;



namespace ErstesVerschriften.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItemDetailPage : ContentPage
    {
        ItemsViewModel viewModel;

        public int pageCount {get;set;}

        public ItemDetailPage(ItemsViewModel viewModel)
        {
            InitializeComponent();

            // The same view model is the binding source and is read later when an item is
            // selected.
            BindingContext = this.viewModel = viewModel;
        }

        public ItemDetailPage()
        {
            InitializeComponent();
        }

        async void OnItemSelected(object sender, EventArgs args)
        {
            // The tapped view's BindingContext is the item it displays.
            var item = (Item)((View)sender).BindingContext;
            // IndexOf is zero-based, so the first item becomes page 1; an item not in the list
            // gives 0.
            int currentPage = viewModel.Items.IndexOf(item) + 1;
            await Navigation.PushAsync(new ItemDescriptionPage(new ItemDescriptionViewModel(item) { currentPage = currentPage, currentChapter = viewModel.currentChapter}));
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Setting IsBusy starts the RefreshView, which runs LoadItemsCommand, so items load
            // only while the list is empty. A page made without a view model loads nothing.
            if (viewModel != null && viewModel.Items.Count == 0)
            {
                viewModel.IsBusy = true;
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }
    }
}
