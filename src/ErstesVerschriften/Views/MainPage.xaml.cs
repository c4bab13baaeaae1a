/*
 * Guards the side menu with a password: each time the menu is opened, a PasswordBox asks for
 * input, and only a match with BaseViewModel.LoadLehrerPsw lets the menu reload its settings. A
 * wrong entry closes the menu again.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ErstesVerschriften.Helper.Controls;
using System.ComponentModel;
using System;

namespace ErstesVerschriften.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [DesignTimeVisible(false)]
    public partial class MainPage : MasterDetailPage
    {
        public MainPage()
        {
            InitializeComponent();
            MasterBehavior = MasterBehavior.SplitOnLandscape;
            // The event fires on both opening and closing, so LoadSettings only prompts when the
            // menu has just opened.
            IsPresentedChanged += LoadSettings;
        }
        private void LoadSettings(object sender, EventArgs args)
        {
            if (IsPresented)
            {
                PasswordCheck();
            }
        }

        private async void PasswordCheck()
        {
            using (PasswordBox passwordbox = new PasswordBox())
            {
                string psw = await passwordbox.InputBox(Navigation);
                if (psw == ViewModels.BaseViewModel.LoadLehrerPsw())
                {
                    // On iOS a fresh MenuPage is reloaded and pushed modally instead of reusing
                    // the embedded menuPage.
                    if (Device.RuntimePlatform == "iOS")
                    {
                        MenuPage menuPage2 = new MenuPage();
                        menuPage2.viewModel.ReloadSettings();
                        await Navigation.PushModalAsync(menuPage2);
                    }
                    else
                    {
                        menuPage.viewModel.ReloadSettings();
                    }
                }
                else
                {
                    // Closing raises IsPresentedChanged again, but with IsPresented false no
                    // second prompt follows.
                    IsPresented = false;
                }
            }
        }
    }
}
