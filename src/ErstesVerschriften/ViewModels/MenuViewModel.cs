/*
 * Backs a settings menu whose six values, a password and five on/off switches, are read from and
 * written to Application.Current.Properties under fixed string keys. ReloadSettings copies the
 * stored values into the bindable properties. When a key is absent it uses false for a switch, or
 * Resources.Password for the password. SaveChanges writes the values back and persists the
 * dictionary. The constructor creates three commands that give the view saving, resetting the
 * password and toggling PasswordDisabled, and every change stays in memory until SaveChanges runs.
 */
using ErstesVerschriften.Services;
using System;
using Xamarin.Forms;

namespace ErstesVerschriften.ViewModels
{
    public class MenuViewModel : BaseViewModel
    {
        public MenuViewModel()
        {
            ResetPasswordCommand = new Command(() =>
            {
                ResetPassword();
            });

            OnPasswordChangedCommand = new Command(() =>
            {
                OnPasswordChanged();
            });

            SaveChangesCommand = new Command(() =>
            {
                SaveChanges();
            });
        }

        /// <summary>
        /// Starts empty, not at Resources.Password, until ReloadSettings or ResetPassword assigns
        /// it.
        /// </summary>
        private string psw = string.Empty;
        public string Password { get => psw; set => SetProperty(ref psw, value); }
        private bool passwordDisabled;
        private bool tonAnAus;
        private bool fehlerAnAus;
        private bool fehlerKorrektur;
        private bool druckschrift;
        private bool tastatur;

        public Command OnPasswordChangedCommand { get; set; }
        public Command ResetPasswordCommand { get; set; }
        public Command SaveChangesCommand { get; set; }

        public bool PasswordDisabled { get => passwordDisabled; set => SetProperty(ref passwordDisabled, value); }
        public bool TonAnAus { get => tonAnAus; set => SetProperty(ref tonAnAus, value); }
        public bool FehlerAnAus { get => fehlerAnAus; set => SetProperty(ref fehlerAnAus, value); }
        public bool FehlerKorrektur { get => fehlerKorrektur; set => SetProperty(ref fehlerKorrektur, value); }
        /// <summary>
        /// Unlike the other setters, this one calls currentStyle after every assignment, even when
        /// SetProperty finds the value unchanged. Loading the setting through ReloadSettings
        /// therefore triggers it as well.
        /// </summary>
        public bool Druckschrift { get => druckschrift; set { SetProperty(ref druckschrift, value); currentStyle(); } }
        public bool Tastatur { get => tastatur; set => SetProperty(ref tastatur, value); }

        /// <summary>
        /// Does not reload stored settings; call ReloadSettings to discard unsaved edits.
        /// </summary>
        public void OnAppearing()
        {
            currentStyle();
        }

        /// <summary>
        /// Overwrites every in-memory value, including unsaved edits, with the stored one.
        /// </summary>
        public void ReloadSettings()
        {
            LoadPassword();
            LoadTonAnAus();
            LoadFehlerAnAus();
            LoadFehlerKorrektur();
            LoadDruckschrift();
            LoadTastatur();
            // Locks the password entry again.
            PasswordDisabled = false;
        }

        /// <summary>
        /// The six Save calls are async void and are not awaited. Each one runs up to its own
        /// SavePropertiesAsync await, and then this method continues. IsBusy therefore returns to
        /// false without waiting for the writes to finish, and SavePropertiesAsync is started six
        /// times.
        /// </summary>
        void SaveChanges()
        {
            IsBusy = true;

            SavePassword();
            SaveTonAnAus();
            SaveFehlerAnAus();
            SaveFehlerKorrektur();
            SaveDruckschrift();
            SaveTastatur();
            currentStyle();

            IsBusy = false;
        }

        void OnPasswordChanged()
        {
            IsBusy = true;

            PasswordDisabled = !PasswordDisabled;

            IsBusy = false;
        }

        /// <summary>
        /// Changes only the in-memory password; the stored value stays as it is until SaveChanges
        /// runs.
        /// </summary>
        void ResetPassword()
        {
            IsBusy = true;

            Password = Resources.Password;

            IsBusy = false;
        }

        void LoadTastatur()
        {
            IsBusy = true;

            // A stored bool is read back through ToString, which gives True or False, and
            // Convert.ToBoolean parses that text without regard to case. A missing key yields
            // false. A stored value whose text is not a boolean would make Convert.ToBoolean throw
            // a FormatException.
            Tastatur = Application.Current.Properties.ContainsKey("tastaturAnAus") ? Convert.ToBoolean(Application.Current.Properties["tastaturAnAus"].ToString()) : false;

            IsBusy = false;
        }

        void LoadDruckschrift()
        {
            IsBusy = true;

            Druckschrift = Application.Current.Properties.ContainsKey("druckschriftAnAus") ? Convert.ToBoolean(Application.Current.Properties["druckschriftAnAus"].ToString()) : false;

            IsBusy = false;
        }

        void LoadPassword()
        {
            IsBusy = true;

            // Unlike the switches, a missing key falls back to Resources.Password rather than to
            // an empty string.
            Password = Application.Current.Properties.ContainsKey("password") ? Application.Current.Properties["password"].ToString() : Resources.Password;

            IsBusy = false;
        }

        void LoadTonAnAus()
        {
            IsBusy = true;

            TonAnAus = Application.Current.Properties.ContainsKey("tonAnAus") ? Convert.ToBoolean(Application.Current.Properties["tonAnAus"].ToString()) : false;

            IsBusy = false;
        }

        void LoadFehlerAnAus()
        {
            IsBusy = true;

            FehlerAnAus = Application.Current.Properties.ContainsKey("fehlerAnAus") ? Convert.ToBoolean(Application.Current.Properties["fehlerAnAus"].ToString()) : false;

            IsBusy = false;
        }

        void LoadFehlerKorrektur()
        {
            IsBusy = true;

            FehlerKorrektur = Application.Current.Properties.ContainsKey("fehlerKorrektur") ? Convert.ToBoolean(Application.Current.Properties["fehlerKorrektur"].ToString()) : false;

            IsBusy = false;
        }

        async void SavePassword()
        {
            // The indexer is used when the key exists, and Add only when it is absent, which
            // avoids the exception Add throws for a duplicate key. The backing field is written
            // directly, so the setter is not involved.
            if (Application.Current.Properties.ContainsKey("password"))
            {
                Application.Current.Properties["password"] = psw;
            }
            else
            {
                Application.Current.Properties.Add("password", psw);
            }

            // SavePropertiesAsync persists the whole Properties dictionary, not just this key.
            await Application.Current.SavePropertiesAsync();
        }

        /// <summary>
        /// Follows the same pattern as SavePassword and stores the bool itself, so the Load methods
        /// can read it back through ToString.
        /// </summary>
        async void SaveTastatur()
        {
            if (Application.Current.Properties.ContainsKey("tastaturAnAus"))
            {
                Application.Current.Properties["tastaturAnAus"] = tastatur;
            }
            else
            {
                Application.Current.Properties.Add("tastaturAnAus", tastatur);
            }

            await Application.Current.SavePropertiesAsync();
        }

        async void SaveDruckschrift()
        {
            if (Application.Current.Properties.ContainsKey("druckschriftAnAus"))
            {
                Application.Current.Properties["druckschriftAnAus"] = druckschrift;
            }
            else
            {
                Application.Current.Properties.Add("druckschriftAnAus", druckschrift);
            }

            await Application.Current.SavePropertiesAsync();
        }

        async void SaveTonAnAus()
        {
            if (Application.Current.Properties.ContainsKey("tonAnAus"))
            {
                Application.Current.Properties["tonAnAus"] = tonAnAus;
            }
            else
            {
                Application.Current.Properties.Add("tonAnAus", tonAnAus);
            }

            await Application.Current.SavePropertiesAsync();
        }

        async void SaveFehlerAnAus()
        {
            if (Application.Current.Properties.ContainsKey("fehlerAnAus"))
            {
                Application.Current.Properties["fehlerAnAus"] = fehlerAnAus;
            }
            else
            {
                Application.Current.Properties.Add("fehlerAnAus", fehlerAnAus);
            }

            await Application.Current.SavePropertiesAsync();
        }

        async void SaveFehlerKorrektur()
        {
            if (Application.Current.Properties.ContainsKey("fehlerKorrektur"))
            {
                Application.Current.Properties["fehlerKorrektur"] = fehlerKorrektur;
            }
            else
            {
                Application.Current.Properties.Add("fehlerKorrektur", fehlerKorrektur);
            }

            await Application.Current.SavePropertiesAsync();
        }
    }
}
