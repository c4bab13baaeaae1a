using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ErstesVerschriften.Models;
using ErstesVerschriften.ViewModels;

namespace ErstesVerschriften.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItemDescriptionPage : ContentPage
    {
        readonly ItemDescriptionViewModel viewModel;
        bool erfolgskontrolleAktiv; //Ist der Wert true, wird die GamePage modal geöffnet
        bool tastatur;              //ist der Wert wahr, so wird eine Tastatur anstatt eines Übungspappiers angeboten

        public ItemDescriptionPage(ItemDescriptionViewModel viewModel)
        {
            InitializeComponent();

            BindingContext = this.viewModel = viewModel;
        }

        public ItemDescriptionPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Methode, die aufgerufen wird, sobald die Seite angezeigt wird.
        /// Ist die Text-Eigenschaft des ViewModel leer, so wird IsBusy auf true gesetzt.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // A page made without a view model has no lesson to load or start.
            if (viewModel == null)
            {
                return;
            }

            // Only an exactly empty Text sets IsBusy, and a null Text does not. IsBusy drives the
            // RefreshView's IsRefreshing, so setting it true starts LoadItemCommand.
            if (viewModel.Text == String.Empty)
            {
                viewModel.IsBusy = true;
            }

            // Both flags are reset on every appearance, so a keyboard setting changed elsewhere
            // applies when this page shows again.
            erfolgskontrolleAktiv = false;

            /*Wert von tastatur wird aus dem ViewModel geladen*/
            tastatur = viewModel.LoadTastatur();
        }

        /// <summary>
        /// wird aufgerufen, wenn der Button gedrückt wird.
        /// Methode wechselt zur GamePage bzw. GamePageKeyboard, die das Kapitel und die Seite aus ItemDescriptionPage erhalten hat.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        async void OnItemSelected(object sender, EventArgs args)
        {
            /*Wechsel zu GamePage und überreiche die Parameter Kapitel und Seitenzahl als Referenz der ItemDescriptionPage*/

            if (viewModel == null)
            {
                return;
            }

            viewModel.currentIteration = 1;

            // currentIteration has just been reset to 1, so every game starts at iteration 1 with
            // the current chapter and page. While this flag is false, the game is pushed onto the
            // stack instead of shown modally.
            if (!erfolgskontrolleAktiv)
            {
                // From chapter 7 on, the keyboard page is used even when the setting is off. The
                // modal branch must keep the same rule.
                if (tastatur || viewModel.currentChapter >= 7)
                    await Navigation.PushAsync(new GamePageKeyboard(new GameViewModel(viewModel.currentChapter, Navigation) { currentPage = viewModel.currentPage, currentIteration = viewModel.currentIteration }));
                else
                    await Navigation.PushAsync(new GamePage(new GameViewModel(viewModel.currentChapter, Navigation) { currentPage = viewModel.currentPage, currentIteration = viewModel.currentIteration }));
            }
            else
            {
                if (tastatur || viewModel.currentChapter >= 7)
                    await Navigation.PushModalAsync(new GamePageKeyboard(new GameViewModel(viewModel.currentChapter, Navigation) { currentPage = viewModel.currentPage, currentIteration = viewModel.currentIteration }));
                else
                    await Navigation.PushModalAsync(new GamePage(new GameViewModel(viewModel.currentChapter, Navigation) { currentPage = viewModel.currentPage, currentIteration = viewModel.currentIteration }));
            }



        }
    }
}
