namespace ErstesVerschriften.Views
{
    using System;

    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    using ErstesVerschriften.ViewModels;

    /// <summary>
    /// Defines the <see cref="EndScreen" />.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EndScreen : ContentPage
    {
        /// <summary>
        /// Defines the viewModel.
        /// </summary>
        private readonly EndViewModel viewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="EndScreen"/> class.
        /// </summary>
        /// <param name="viewModel">The <see cref="EndViewModel"/>.</param>
        public EndScreen(EndViewModel viewModel)
        {
            InitializeComponent();

            this.BindingContext = this.viewModel = viewModel;
        }

        /// <summary>
        /// Called when appearing.
        /// </summary>
        protected override void OnAppearing()
        {
            if (viewModel != null && String.IsNullOrEmpty(viewModel.Text))
            {
                // Setting IsBusy makes the two-way bound RefreshView start refreshing, which runs
                // LoadItemCommand. This only happens while Text is empty, so an already loaded
                // result is not reloaded on every appearance.
                viewModel.IsBusy = true;
            }

            base.OnAppearing();
        }

        public EndScreen()
        {
            this.InitializeComponent();

            // The page binds to itself here, so the viewModel field stays null and OnAppearing
            // never triggers a load.
            this.BindingContext = this;
        }
    }
}
