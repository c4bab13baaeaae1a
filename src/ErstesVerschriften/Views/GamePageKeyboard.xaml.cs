using ErstesVerschriften.Helper;
using ErstesVerschriften.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ErstesVerschriften.Views
{
    public partial class GamePageKeyboard : ContentPage, IDisposable
    {
        /// <summary>
        /// the actual model is bound to this view at first usage
        /// </summary>
        private readonly GameViewModel viewModel;

        /// <summary>
        /// true if the current user is allowed to delete a progressive output letter by letter
        /// </summary>
        private readonly bool fehlerKorrektur;

        public GamePageKeyboard(GameViewModel viewModel)
        {
            // Must run first, because UserInput and the toolbar item are created here from the
            // XAML and are used below.
            InitializeComponent();

            // bind to workload and remember where we are from
            BindingContext = this.viewModel = viewModel;

            // make keyboard visible via binding
            viewModel.CurrentKeyboard = UserInput;

            // A missing key means no letter deletion. The stored value is parsed from its string
            // form, so it must read "True" or "False"; any other text throws.
            fehlerKorrektur = Application.Current.Properties.ContainsKey("fehlerKorrektur") ? Convert.ToBoolean(Application.Current.Properties["fehlerKorrektur"].ToString()) : false;

            UserInput.Focus();
        }

        /// <summary>
        /// for some reason we need this
        /// </summary>
        public GamePageKeyboard()
        {
            InitializeComponent();

            BindingContext = this;
            viewModel = new GameViewModel();

            fehlerKorrektur = Application.Current.Properties.ContainsKey("fehlerKorrektur") ? Convert.ToBoolean(Application.Current.Properties["fehlerKorrektur"].ToString()) : false;

            // start editing the answer directly
            UserInput.Focus();
        }

        /// <summary>
        /// the page appears (other pages disappear)
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // only visible when fehlerkorrektur = true
            if (!fehlerKorrektur && ToolbarItems.Count > 0)
            {
                // The deletion button is the only toolbar item. The count check stops a second
                // appearance from failing after it is removed.
                ToolbarItems.RemoveAt(0);
            }

            // as we are always visible we need to preload first image ourselves
            if (viewModel.ImagePath == null)
            {
                // IsBusy is bound two-way to the RefreshView. Setting it to true makes the
                // RefreshView run LoadItemCommand, which loads the first picture.
                viewModel.IsBusy = true;
            }

            // Show keyboard again, as OnDisappearing hid it
            if (UserInput != null)
            {
                UserInput.IsVisible = true;
                viewModel.CurrentKeyboard = UserInput;
                UserInput.Focus();
            }
        }

        /// <summary>
        /// when the page becomes invisible we stop playing the underlying music
        /// </summary>
        protected override void OnDisappearing()
        {
            // stop current music
            viewModel.StopMusic();

            // when the Rahmen page (or an other page) is loaded,  
            // the visual parts (e.g. keyboard popup or the celebration gif) might need to be set invisible
            if (viewModel.CurrentKeyboard != null)
            {
                viewModel.CurrentKeyboard.IsVisible = false;
            }
            viewModel.CurrentKeyboard = null;
            if (UserInput != null)
            {
                UserInput.IsVisible = false;
            }

            base.OnDisappearing();
        }

        private void Help_Clicked(object sender, EventArgs e)
        {
            viewModel.PlayHelp();
            if (UserInput != null)
            {
                UserInput.Focus();
            }
        }

        private void RefreshView_OnRefreshing(object sender, EventArgs e)
        {
            if (UserInput != null)
            {
                UserInput.Focus();
            }
        }

        private void Fehlerkorrektur_Clicked(object sender, EventArgs e)
        {
            if (fehlerKorrektur)
            {
                // Checked again so users without the right can never delete letters.
                viewModel.Fehlerkorrektur();
            }
            if (UserInput != null)
            {
                UserInput.Focus();
            }
        }

        #region dispose
        // Flag: Has Dispose already been called?
        bool _disposed = false;

        // Public implementation of Dispose pattern callable by consumers.
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // Protected implementation of Dispose pattern.
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                if (UserInput != null)
                {
                    // Detaches the validation and TextChanged behaviours before the entry is
                    // dropped.
                    UserInput.Behaviors.Clear();
                    UserInput.IsVisible = false;
                    UserInput = null;
                }
            }

            _disposed = true;
        }
        #endregion
    }
}
