/*
 * Drives the teacher menu and the stored settings. Opening the menu needs the password prompt
 * answered, each switch is found by the grid row it shares with its label, and saving writes the
 * property store that Stored reads back from disk. Several tests restart the app on the same store
 * to show that settings last and that the Erfolgskontrolle flag is put back to off. Others call
 * BaseViewModel directly to check which style and which arch image follow from the settings.
 */
using Android;
using ErstesVerschriften.ViewModels;
using ErstesVerschriften.Views;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xunit;

namespace ErstesVerschriften.Tests
{
    public class MenuTests : AppTest
    {
        /// <summary>
        /// Valid only while the master-detail MainPage is the app's main page.
        /// </summary>
        static MainPage Main => (MainPage)Application.Current.MainPage;

        /// <summary>
        /// The chapter list's view model, so the ItemsPage must be shown.
        /// </summary>
        static ItemsViewModel Kapitel => (ItemsViewModel)Shown.BindingContext;

        /// <summary>
        /// Answers the password prompt through its entry and a button.
        /// </summary>
        static void Answer(string password, string button = "OK")
        {
            // The prompt is the shown page while it waits for an answer.
            Assert.Equal("Passwort", Shown.Title);
            Find<Entry>(entry => entry.IsPassword).Text = password;
            Tap(button);
        }

        static void OpenMenu(string password = "Lehrer*innen")
        {
            // Asking for the flyout brings up the password prompt rather than opening the flyout
            // straight away.
            Main.IsPresented = true;
            Answer(password);
        }

        /// <summary>
        /// The switch in the menu's row of the given label.
        /// </summary>
        static Switch Schalter(string label)
        {
            // The label and its switch share a grid row, and the first switch found in that row is
            // taken.
            int row = Grid.GetRow(Find<Label>(view => view.Text == label));
            return Find<Switch>(view => Grid.GetRow(view) == row);
        }

        static Entry PasswortFeld => Find<Entry>(entry => entry.IsPassword);

        IDictionary<string, object> Stored()
        {
            // Reads the file the app wrote, deserialized by DataContractSerializer, so a test sees
            // what was saved rather than what is in memory.
            using (var stream = File.OpenRead(Store))
                return (IDictionary<string, object>)new DataContractSerializer(typeof(Dictionary<string, object>)).ReadObject(stream);
        }

        [Fact]
        public void OpeningTheMenuAsksForThePassword()
        {
            Start();
            Set("tonAnAus", true);

            Main.IsPresented = true;
            // A wrong password closes the flyout and leaves the chapter list shown.
            Answer("falsch");
            Assert.False(Main.IsPresented);
            Assert.IsType<ItemsPage>(Shown);

            Main.IsPresented = true;
            // The right password followed by Abbrechen also leaves the menu closed.
            Answer("Lehrer*innen", "Abbrechen");
            Assert.False(Main.IsPresented);

            OpenMenu();
            Assert.IsType<MenuPage>(Shown);
            // The switches show the settings in memory: Sprachausgabe reads tonAnAus, which was
            // set above, and Tastatur is off because it was never set.
            Assert.True(Schalter("Sprachausgabe").IsToggled);
            Assert.False(Schalter("Tastatur").IsToggled);
        }

        [Fact]
        public void SavedSettingsStayAfterARestartAndDriveTheGame()
        {
            Start();
            OpenMenu();
            foreach (var setting in new[] { "Sprachausgabe", "Ton bei Fehler", "Fehlerkorrektur", "Druckschrift", "Tastatur" })
                Schalter(setting).IsToggled = true;
            // Speichern writes the settings, and Launcher.Stop ends the app, so the next Start
            // reads them from the store.
            Tap("Speichern");
            Launcher.Stop();

            Start();
            // Each switch maps to one key: Sprachausgabe to tonAnAus, Ton bei Fehler to
            // fehlerAnAus, Fehlerkorrektur to fehlerKorrektur, Druckschrift to druckschriftAnAus
            // and Tastatur to tastaturAnAus.
            foreach (var key in new[] { "tonAnAus", "fehlerAnAus", "fehlerKorrektur", "druckschriftAnAus", "tastaturAnAus" })
                Assert.Equal(true, Application.Current.Properties[key]);
            // Druckschrift makes the chapter list use the LabelFuturaStyle resource.
            Assert.Same(Application.Current.Resources["LabelFuturaStyle"], Find<Label>(label => label.Text == "1. Einfache Wörter I").Style);
            OpenMenu();
            Assert.True(Schalter("Druckschrift").IsToggled);

            Main.IsPresented = false;
            Tap("1. Einfache Wörter I");
            Tap("1. Was sind das für Tiere?");
            Tap("Starten");
            // Tastatur gives the keyboard page, Fehlerkorrektur gives its one toolbar item, and
            // Druckschrift gives the printed-script arch.
            Assert.IsType<GamePageKeyboard>(Shown);
            Assert.Single(Shown.ToolbarItems);
            Assert.Equal("ErstesVerschriften.Images.Bogen.TorbogenDruckschrift.jpg", ((GameViewModel)Shown.BindingContext).BackgroundPath);
        }

        [Fact]
        public void AChangedPasswordOpensTheMenuAndCanBeReset()
        {
            Start();
            OpenMenu();
            // The password entry stays locked until Passwort ändern is tapped.
            Assert.False(PasswortFeld.IsEnabled);
            Tap("Passwort ändern");
            Assert.True(PasswortFeld.IsEnabled);
            PasswortFeld.Text = "geheim";
            Tap("Speichern");
            // The new password is saved under the key password.
            Assert.Equal("geheim", Stored()["password"]);

            // Closing the flyout and opening it again brings up a new prompt, in which the old
            // password is now refused.
            Main.IsPresented = false;
            Main.IsPresented = true;
            Answer("Lehrer*innen");
            Assert.False(Main.IsPresented);
            OpenMenu("geheim");
            Assert.IsType<MenuPage>(Shown);

            // Resetting puts the value of Resources.Password back under password once it is saved.
            Tap("Passwort zurücksetzen");
            Tap("Speichern");
            Assert.Equal(Resources.Password, Stored()["password"]);
        }

        [Fact]
        public void ReopeningTheMenuLocksThePasswordEntryAgain()
        {
            Start();
            OpenMenu();
            Tap("Passwort ändern");
            // Closes the flyout while the entry is unlocked and nothing is saved.
            Main.IsPresented = false;

            OpenMenu();
            Assert.False(PasswortFeld.IsEnabled);
        }

        [Fact]
        public void AppAndViewModelsChooseTheSameStyleForTheScript()
        {
            Start();
            var app = (App)Application.Current;
            foreach (var druckschrift in new[] { false, true })
            {
                Set("druckschriftAnAus", druckschrift);
                // Both currentStyle methods set the app's BaseStyle from druckschriftAnAus, and
                // the view model's call must leave the same style the app chose.
                app.currentStyle();
                var appStyle = app.Resources["BaseStyle"];
                new BaseViewModel().currentStyle();
                Assert.Same(app.Resources["BaseStyle"], appStyle);
            }
            // After the loop druckschriftAnAus is true, which picks LabelFuturaStyle.
            Assert.Same(app.Resources["LabelFuturaStyle"], app.Resources["BaseStyle"]);
        }

        [Fact]
        public void HelpShowsTheAboutPage()
        {
            Start();
            // The chapter list's help command pushes the AboutPage.
            Kapitel.HelpCommand.Execute(null);

            Assert.IsType<AboutPage>(Shown);
            Assert.Equal("Hilfe", Shown.Title);
            // Lines may hold null for views without text, so each line is checked for null before
            // Contains.
            Assert.Contains(Screen.Lines(), line => line != null && line.Contains("Das Standard-Passwort lautet: Lehrer*innen"));
        }

        [Fact]
        public void TeacherPasswordTogglesTheAssessment()
        {
            Start();
            // The stored password is changed, so the default one no longer counts.
            Set("password", "geheim");
            var kapitel = Kapitel;
            // AddItemCommand asks for the password and switches Erfolgskontrolle on only when the
            // stored password is given.
            kapitel.AddItemCommand.Execute(null);
            Answer("Lehrer*innen");
            Assert.False(kapitel.ErfolgskontrolleAktiv);

            kapitel.AddItemCommand.Execute(null);
            Answer("geheim");
            Assert.True(kapitel.ErfolgskontrolleAktiv);

            // With the assessment on, a chapter opens its assessment description straight away
            // rather than the lesson list.
            Tap("1. Einfache Wörter I");
            Assert.IsType<ItemDescriptionPage>(Shown);
            Assert.Equal(Resources.ErfolgskontrolleTitel1, Shown.Title);
            Assert.Equal(new[] { Resources.ErfolgskontrolleText1, "(Starten)" }, Screen.Lines().Skip(1));
        }

        [Fact]
        public async Task StartAndSleepStoreTheAssessmentAsOff()
        {
            Start();
            // Start stores the flag as false even when none was set.
            Assert.Equal(false, Stored()["erfolgskontrolle"]);

            // A saved true is still reset to false on the next start and when the app is stopped.
            Set("erfolgskontrolle", true);
            await Application.Current.SavePropertiesAsync();
            Start();
            Assert.Equal(false, Stored()["erfolgskontrolle"]);

            Set("erfolgskontrolle", true);
            await Application.Current.SavePropertiesAsync();
            Launcher.Stop();
            Assert.Equal(false, Stored()["erfolgskontrolle"]);
        }

        [Fact]
        public void MissingSettingsReadAsOff()
        {
            Start();
            var model = new BaseViewModel();

            // With an empty store, every setting reads as false and the arch is the plain
            // Grundschrift one.
            Assert.False(model.LoadTon());
            Assert.False(model.LoadTastatur());
            Assert.Equal("ErstesVerschriften.Images.Bogen.TorbogenGrundschrift.jpg", model.GetBogenImage());
        }

        /// <summary>
        /// Chapter 5 gets the Kap5 variant of the arch and chapter 4 the plain one, in either
        /// script.
        /// </summary>
        [Theory]
        [InlineData(false, 4, "TorbogenGrundschrift.jpg")]
        [InlineData(false, 5, "TorbogenGrundschriftKap5.jpg")]
        [InlineData(true, 4, "TorbogenDruckschrift.jpg")]
        [InlineData(true, 5, "TorbogenDruckschriftKap5.jpg")]
        public void ArchFollowsScriptAndChapter(bool druckschrift, int kapitel, string bogen)
        {
            // GetBogenImage reads druckschriftAnAus from the running app, so Start comes first.
            Start();
            Set("druckschriftAnAus", druckschrift);

            Assert.Equal("ErstesVerschriften.Images.Bogen." + bogen, new BaseViewModel { currentChapter = kapitel }.GetBogenImage());
        }
    }
}
