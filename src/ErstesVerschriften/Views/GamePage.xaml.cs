using ErstesVerschriften.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ErstesVerschriften.Views
{
    /// <summary>
    /// The word is written by tapping the letters of the letter arch.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GamePage : ContentPage
    {
        /// <summary>
        /// The letters of the arch: a to z without c and y, then the umlauts.
        /// </summary>
        const string Buchstaben = "abdefghijklmnopqrstuvwxzäöü";

        private readonly GameViewModel viewModel;

        /// <summary>
        /// true if the "?" writes the next letter of the word
        /// </summary>
        private readonly bool fehlerKorrektur;

        public GamePage(GameViewModel viewModel)
        {
            InitializeComponent();

            BindingContext = this.viewModel = viewModel;

            fehlerKorrektur = Application.Current.Properties.ContainsKey("fehlerKorrektur") ? Convert.ToBoolean(Application.Current.Properties["fehlerKorrektur"].ToString()) : false;

            foreach (char buchstabe in Buchstaben)
            {
                var button = new Button { Text = buchstabe.ToString() };
                button.Clicked += Buchstabe_Clicked;
                Bogen.Children.Add(button);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // only visible when fehlerkorrektur = true
            if (!fehlerKorrektur && ToolbarItems.Count > 0)
            {
                ToolbarItems.RemoveAt(0);
            }

            // Setting IsBusy makes the RefreshView run LoadItemCommand, which loads the first word.
            if (viewModel.ImagePath == null)
            {
                viewModel.IsBusy = true;
            }
        }

        protected override void OnDisappearing()
        {
            viewModel.StopMusic();

            base.OnDisappearing();
        }

        private void Buchstabe_Clicked(object sender, EventArgs e)
        {
            string buchstabe = ((Button)sender).Text;

            if (viewModel.LoadTon())
            {
                viewModel.PlayBuchstabe(buchstabe);
            }

            // A wrong letter is taken back by CheckBuchstabeCommand and costs points.
            viewModel.AddBuchstabe(buchstabe);
            viewModel.CheckBuchstabeCommand.Execute(null);
        }

        private void Help_Clicked(object sender, EventArgs e)
        {
            viewModel.PlayHelp();
        }

        private void Fehlerkorrektur_Clicked(object sender, EventArgs e)
        {
            if (fehlerKorrektur)
            {
                viewModel.Fehlerkorrektur();
            }
        }
    }
}
