/*
 * Shows the end-of-lesson result for the score percentage passed to the constructor. The load
 * command looks at the score: at exactly 100 or at 80 and above it plays a matching embedded sound
 * and sets Text from a resource looked up by chapter and page. It then fills Kapitel and Prozent,
 * which the page binds to through SetProperty. The next-page command replaces the whole app main
 * page with a new MainPage. The chapter and page come from the inherited currentChapter and
 * currentPage, so these must be set before LoadItemCommand runs.
 */
using ErstesVerschriften.Models;
using ErstesVerschriften.Services;
using Plugin.SimpleAudioPlayer;
using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ErstesVerschriften.ViewModels
{
    /// <summary>
    /// View model for the page shown after a lesson ends, built with the reached percentage.
    /// </summary>
    public class EndViewModel : BaseViewModel
    {
        private string kapitel = string.Empty;
        private string prozentInString = string.Empty;
        private bool erfolgskontrolleTextVisible = false;
        private string erfolgskontrolleText = string.Empty;
        /// <summary>
        /// Score in percent, set only by the constructor and compared against 100 and 80 below.
        /// </summary>
        private int _prozent;

        /// <summary>
        /// Null until a sound is played; each sound played creates a new player and stores it here.
        /// </summary>
        ISimpleAudioPlayer AudioPlayer;
      public EndViewModel(int prozent)
        {
            _prozent = prozent;
            // Both commands wrap async methods; ExecuteLoadItemCommand catches its own exceptions.
            LoadItemCommand = new Command(async () => await ExecuteLoadItemCommand());
            LoadNextPage = new Command(async () => await LoadNextPageCommand());
        }

        public void OnAppearing()
        {
            currentStyle();
        }

        public Command LoadNextPage { get; set; }
        public Command LoadItemCommand { get; set; }
        async Task LoadNextPageCommand()
        {
            // Setting MainPage swaps the root page instead of pushing, so no back step returns
            // here.
            Application.Current.MainPage = new Views.MainPage();
        }

        async Task ExecuteLoadItemCommand()
        {
            IsBusy = true;

            try
            {
                // nur Prozente ermitteln -> erste Auswertung bzw. 1. Demoversion
                bool erfolgskontrolleAktiv = false;

                // The flag above is fixed to false, so the score-based sound and text branch is
                // the one that runs.
                if (erfolgskontrolleAktiv == false)
                {

                    // Score bands: 100 gives the Perfekt sound and text, 80 to 99 gives Good (85
                    // lands here), and below 80 plays nothing and leaves Text unchanged.
                    if (_prozent == 100)
                    {
                        // GetManifestResourceStream returns null when no resource has that name,
                        // so the null check skips playback; await using disposes the stream at the
                        // end of the block.
                        await using (var stream = GetType().GetTypeInfo().Assembly.GetManifestResourceStream(MediaStore.GetSoundLessonEndPerfekt(currentChapter, currentPage)))
                        {
                            if (stream != null)
                            {
                                this.AudioPlayer = CrossSimpleAudioPlayer.CreateSimpleAudioPlayer();
                                this.AudioPlayer.Load(stream);
                                this.AudioPlayer.Play();
                            }
                        }
                        // Key example: chapter 2, page 3 gives "K2P3Perfekt";
                        // ResourceManager.GetString returns null for a key it lacks.
                        String resourceName = "K" + currentChapter.ToString() + "P" + currentPage.ToString() + "Perfekt";
                        Text = Resources.ResourceManager.GetString(resourceName);
                    }
                    else if (_prozent >= 80)
                    {
                        await using (var stream = GetType().GetTypeInfo().Assembly.GetManifestResourceStream(MediaStore.GetSoundLessonEndGood(currentChapter, currentPage)))
                        {
                            if (stream != null)
                            {
                                this.AudioPlayer = CrossSimpleAudioPlayer.CreateSimpleAudioPlayer();
                                this.AudioPlayer.Load(stream);
                                this.AudioPlayer.Play();
                            }
                        }
                        String resourceName = "K" + currentChapter.ToString() + "P" + currentPage.ToString() + "Good";
                        Text = Resources.ResourceManager.GetString(resourceName);
                    }
                }

                // Filled for every score, e.g. "2.3" and "Ergebnis: 85%".
                Kapitel = currentChapter.ToString() + "." + currentPage.ToString();
                Prozent = "Ergebnis: " + _prozent.ToString() + "%";

                // Success-check branch: replaces the chapter label and shows the extra end text.
                if (erfolgskontrolleAktiv == true)
                {
                    IsBusy = true;
                    Kapitel = "Erfolgkontrolle vom Kapitel: " + currentChapter.ToString();
                    ErfolgskontrolleTextVisible = true;
                    ErfolgskontrolleText = Resources.ErfolgskontrolleEndeText;
                    IsBusy = false;
                }
            }
            catch (Exception exception)
            {
                // Errors go only to debug output; finally still clears IsBusy.
                Debug.WriteLine(exception.ToString());
            }
            finally
            {
                IsBusy = false;
            }
        }

        public string Kapitel
        {
            get => kapitel;
            set => SetProperty(ref kapitel, value);
        }
        public string Prozent
        {
            get => prozentInString;
            set => SetProperty(ref prozentInString, value);
        }
        public bool ErfolgskontrolleTextVisible
        {
            get => erfolgskontrolleTextVisible;
            set => SetProperty(ref erfolgskontrolleTextVisible, value);
        }
        public string ErfolgskontrolleText
        {
            get => erfolgskontrolleText;
            set => SetProperty(ref erfolgskontrolleText, value);
        }
        /// <summary>
        /// Resolved from DependencyService on every access, so an implementation of IMediaData must
        /// be registered.
        /// </summary>
        private IMediaData MediaStore => DependencyService.Get<IMediaData>();
    }
}
