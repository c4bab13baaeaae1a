/*
 * Sets up the Xamarin.Forms application: it registers three data services with DependencyService,
 * sets the UI culture to the device's installed one, builds the main page and picks the base label
 * style from a stored property. On start and on sleep it sets the stored "erfolgskontrolle" flag
 * to false and saves the properties in the background.
 */
using ErstesVerschriften.Models;
using ErstesVerschriften.Services;
using ErstesVerschriften.Views;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ErstesVerschriften
{
    public partial class App : Application
    {
        public App()
        {
            DependencyService.Register<IPageTextData<Item>, PageTextDataStore>();
            DependencyService.Register<IMediaData, MediaData>();
            DependencyService.Register<IErfolgskontrolleData, ErfolgskontrolleData>();

            Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.InstalledUICulture;
            
            MainPage = new MainPage();
            InitializeComponent();

            // Runs after InitializeComponent, because it reads LabelFuturaStyle and
            // LabelGrundStyle from the loaded resources.
            currentStyle();
        }

        /// <summary>
        /// A missing "druckschriftAnAus" key selects LabelGrundStyle; a stored value is turned into
        /// text and then parsed, so "True" selects LabelFuturaStyle.
        /// </summary>
        public void currentStyle()
        {
            // Switch between base styles
            if (Application.Current.Properties.ContainsKey("druckschriftAnAus") && Convert.ToBoolean(Application.Current.Properties["druckschriftAnAus"].ToString()))
            {
                Resources["BaseStyle"] = Resources["LabelFuturaStyle"];
            }
            else
            {
                Resources["BaseStyle"] = Resources["LabelGrundStyle"];
            }
        }

        public String GetLastPage()
        {
            // Gives the title of the last page in the main page's navigation stack.
            return MainPage.Navigation.NavigationStack.Last().Title;
        }

        private async Task SaveErfolgskontrolle()
        {
            // Updates an existing entry or adds a new one, then writes all properties to storage.
            if (Application.Current.Properties.ContainsKey("erfolgskontrolle"))
            {
                Application.Current.Properties["erfolgskontrolle"] = false;
            }
            else
            {
                Application.Current.Properties.Add("erfolgskontrolle", false);
            }
            await Application.Current.SavePropertiesAsync();
        }

        protected override void OnStart()
        {
            // The save runs on a pool thread without being awaited, so OnStart returns before it
            // finishes.
            Task.Run(async () =>
            {
                await SaveErfolgskontrolle();
            });
        }

        protected override void OnSleep()
        {
            Task.Run(async () =>
            {
                await SaveErfolgskontrolle();
            });
        }

        protected override void OnResume()
        {
        }
    }
}
