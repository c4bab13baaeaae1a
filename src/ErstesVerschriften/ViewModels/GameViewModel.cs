/*
 * Runs one word-writing round for a chapter. The two-argument constructor sets up validation of
 * the typed input against a solution, the background images and LoadItemCommand. Each load builds
 * a resource key such as K2P1I3 from chapter, page and iteration, takes the solution text and
 * image for it and clears the input; when no text is found, the round ends on the end screen with
 * the remaining score. CheckBuchstabeCommand checks typing letter by letter: it drops a rejected
 * last letter, subtracts 4 points and may play an error sound. Enter advances the iteration once
 * the whole input validates. One AudioPlayer field is shared by the play methods, StopMusic and
 * Dispose.
 */
using ErstesVerschriften.Services;
using ErstesVerschriften.Validators;
using ErstesVerschriften.Validators.Rules;
using ErstesVerschriften.Views;
using Plugin.SimpleAudioPlayer;
using Xamarin.Forms;
using System.Windows.Input;
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ErstesVerschriften.ViewModels
{
    public class GameViewModel : BaseViewModel, IDisposable
    {

        public IMediaData MediaStore => DependencyService.Get<IMediaData>();
        public IErfolgskontrolleData ErfolgskontrolleData => DependencyService.Get<IErfolgskontrolleData>();
        /// <summary>
        /// Holds the player created by the most recent play call.
        /// </summary>
        private ISimpleAudioPlayer AudioPlayer;
        /// <summary>
        /// Score passed to EndViewModel; the two-argument constructor sets it to 100, and only
        /// CalculatePercentage lowers it.
        /// </summary>
        private int _prozent = 0;
        /// <summary>
        /// Position in the success-check sequence; SetzePageUndIteration increments it before each
        /// lookup, so the first lookup uses 1.
        /// </summary>
        private int currentArray;
        private string imgSource;
        private bool _disposed;
        /// <summary>
        /// Set from outside; when it is not null, CheckCorrect gives it focus again after each
        /// Enter.
        /// </summary>
        public Xamarin.Forms.Entry CurrentKeyboard;
        private string imgBackground;
        private string imgRahmen;
        private string _userText;
        private bool erfolgskontrolleAktiv;

        public Command LoadItemCommand { get; set; }

        public string ImagePath
        {
            get { return imgSource; }
            set { SetProperty(ref imgSource, value); }
        }
        public string BackgroundPath
        {
            get { return imgBackground; }
            set { SetProperty(ref imgBackground, value); }
        }

        public string RahmenPath
        {
            get { return imgRahmen; }
            set { SetProperty(ref imgRahmen, value); }
        }

        public string UserText
        {
            get { return _userText; }
            set { SetProperty(ref _userText, value); }
        }

        private string _loesung;

        public ValidatablePair<string> Input { get; set; } = new ValidatablePair<string>();

        private INavigation _navigation;
        

        /// <summary>
        /// Adds no validation rules and creates no LoadItemCommand; the counters stay at -1 and the
        /// score at 0.
        /// </summary>
        public GameViewModel()
        {
        }

        public GameViewModel(int currentChapter, INavigation navigation)
        {
            _navigation = navigation;       
            this.currentChapter = currentChapter;
            // Registers the rules that AreFieldValid later checks through Input.Validate.
            AddValidationRules();
            _prozent = 100;
            currentArray = 0;
            erfolgskontrolleAktiv = false;
            // Depends on currentChapter, so it has to come after the chapter is stored.
            BackgroundPath = GetBogenImage();
            RahmenPath = "ErstesVerschriften.Images.Bogen.schreibwort-rahmen.png";

            // The flag chooses between the normal word sequence and the sequence read from
            // ErfolgskontrolleData.
            if (!erfolgskontrolleAktiv)
            {
                LoadItemCommand = new Command(async () => await ExecuteLoadItemCommand());
            }
            else 
            {
                LoadItemCommand = new Command(async () => await ExecuteLoadItemErfolgskontrolleCommand());
            }  
        }

        public void OnAppearing()
        {
            // Reapplied each time the page appears, so a print-script setting changed in the
            // meantime takes effect.
            currentStyle();
        }

        public ICommand CheckBuchstabeCommand
        {
            get
            {
                // A new Command is built on every read of this property.
                return new Command(() =>
                {
                    Input.Item2.Value = UserText;

                    // When Compare rejects non-empty input, only the last typed letter is removed,
                    // e.g. a rejected Hb becomes H, and the score drops by 4.
                    if (!Input.Compare() && Input.Item2.Value.Length > 0)
                    {
                        Input.Item2.Value = Input.Item2.Value.Remove(Input.Item2.Value.Length - 1);
                        UserText = Input.Item2.Value;
                        CalculatePercentage();
                        PlayIncorrect();
                    }
                });
            }
        }

        public ICommand EnterPressed
        {
            get
            {
                return new Command(() =>
                {
                    CheckCorrect();
                });
            }
        }

        public void CheckCorrect()
        {
            if(AreFieldValid())
            {
                // Advancing the iteration changes the resource key for the next load; clearing the
                // image and stopping the sound leaves nothing of the finished word.
                currentIteration += 1;

                ImagePath = null;
                StopMusic();
                IsBusy = true;
            }

            // Focus returns to the entry whether or not the input was valid.
            CurrentKeyboard?.Focus();
        }

        private void CalculatePercentage()
        {
            // Subtracts 4 per mistake but never goes below zero, e.g. 2 becomes 0 rather than -2;
            // 25 mistakes take 100 down to 0.
            if (_prozent >= 4)
            {
                _prozent -= 4;
            }
            else
            {
                _prozent = 0;
            }
        }

        private bool SetzePageUndIteration()
        {
            currentArray++;
            var erfolgskontrolle = ErfolgskontrolleData.GetErfolgskontrolleIteration(currentChapter, currentArray);

            // A null result, an empty one or a first entry of 0 ends the sequence; otherwise the
            // first entry becomes the page and the last the iteration, e.g. {3, 2} sets page 3 and
            // iteration 2.
            if (erfolgskontrolle == null || erfolgskontrolle.FirstOrDefault() == 0)
            {
                return false;
            }

            currentPage = erfolgskontrolle.FirstOrDefault();
            currentIteration = erfolgskontrolle.LastOrDefault();

            return true;
        }

        private void AddValidationRules()
        {
            Input.Item1.Validations.Add(new IsNotNullOrEmptyRule<string>
            {
                ValidationMessage = "Eingabe nötig"
            });
            Input.Validations.Add(new MatchPairValidationRule<string>
            {
                ValidationMessage = "Eingabe nicht korrekt"
            });
        }

        private bool AreFieldValid()
        {
            return Input.Validate();
        }

        public void PlayHelp()
        {
            // The help sound plays only when tonAnAus is stored and true.
            if (!(Application.Current.Properties.ContainsKey("tonAnAus")
                ? Convert.ToBoolean(Application.Current.Properties["tonAnAus"].ToString())
                : false))
            {
                return;
            }

            // GetManifestResourceStream gives null for an unknown name, and then nothing plays.
            // The old player is released before the new one replaces it, so only the newest one
            // can still play, and StopMusic reaches it.
            using (var sound = this.GetType().GetTypeInfo().Assembly.GetManifestResourceStream(MediaStore.GetSoundPath(currentChapter, currentPage, currentIteration)))
            {
                AudioPlayer?.Dispose();
                AudioPlayer = CrossSimpleAudioPlayer.CreateSimpleAudioPlayer();
                if (sound == null) return;
                AudioPlayer.Load(sound);
                AudioPlayer.Play();
            }
        }
        public void PlayBuchstabe(string buchstabe)
        {
            // No setting is checked here; the letter goes into the resource name, e.g. A gives
            // ErstesVerschriften.Sound.Buchstaben.A.mp3.
            using (var sound = this.GetType().GetTypeInfo().Assembly.GetManifestResourceStream($"ErstesVerschriften.Sound.Buchstaben.{buchstabe}.mp3"))
            {
                AudioPlayer?.Dispose();
                AudioPlayer = CrossSimpleAudioPlayer.CreateSimpleAudioPlayer();
                if (sound == null) return;
                AudioPlayer.Load(sound);
                AudioPlayer.Play();
            }
        }

        public void PlayIncorrect()
        {
           
            // Governed by its own fehlerAnAus setting, which counts as off when absent.
            if (!(Application.Current.Properties.ContainsKey("fehlerAnAus")
                ? Convert.ToBoolean(Application.Current.Properties["fehlerAnAus"].ToString())
                : false))
            {
                return;
            }
            
                using (var error = this.GetType().GetTypeInfo().Assembly.GetManifestResourceStream("ErstesVerschriften.Sound.Incorrect.mp3"))
                {
                    AudioPlayer?.Dispose();
                    AudioPlayer = CrossSimpleAudioPlayer.CreateSimpleAudioPlayer();
                    if (error == null) return;
                    AudioPlayer.Load(error);

                    AudioPlayer.Play();
                }
        }

        /// <summary>
        /// Only stops playback; the player is released by the next play call or by Dispose.
        /// </summary>
        public void StopMusic()
        {
            if (AudioPlayer != null)
            {
                AudioPlayer.Stop();
            }
        }

        public void Fehlerkorrektur()
        {
            // Reveals the solution up to one letter past the current input length and costs 4
            // points, e.g. solution Haus and input Ha give Hau; typed letters are replaced by the
            // solution prefix, and nothing changes once the input is as long as the solution.
            int laenge = Input.Item2.Value.Length + 1;

            if (laenge <= _loesung.Length)
            {
                var anfang = _loesung.Substring(0, laenge);
                UserText = anfang;
                Input.Item2.Value = anfang;
                CalculatePercentage();
            }
          
        }

        public void AddBuchstabe(string buchstabe)
        {
            // The chained assignment appends to the validated value and copies the result into
            // UserText.
            UserText = Input.Item2.Value = Input.Item2.Value + buchstabe;
        }

        async Task ExecuteLoadItemCommand()
        {
            IsBusy = true;
            try
            {
                //Item2 = user Input
                //Item1 = lösung
                var resource = $"K{currentChapter}P{currentPage}I{currentIteration}";
                // ResourceManager returns null for a missing key, and both null and empty text end
                // the round.
                _loesung = Resources.ResourceManager.GetString(resource);

                if (!string.IsNullOrEmpty(_loesung))
                {
                    Input.Item1.Value = _loesung;

                    ImagePath = MediaStore.GetImagePath(currentChapter, currentPage, currentIteration);

                    UserText = string.Empty;
                    // Both the displayed text and the validated value are cleared, so the next
                    // word starts empty.
                    Input.Item2.Value = string.Empty;
                }
                else
                {
                    IsBusy = false;
                    StopMusic();
                    // The end screen receives the remaining score together with the page and
                    // chapter reached.
                    await _navigation.PushModalAsync(new EndScreen(new EndViewModel(_prozent) { currentPage = currentPage, currentChapter = currentChapter}));
                }
            }
            catch (Exception)
            {
            }
            finally
            {

                // Resets the busy flag on every path, including after navigating to the end
                // screen.
                IsBusy = false;
            }
        }

        async Task ExecuteLoadItemErfolgskontrolleCommand()
        {
            IsBusy = true;
            try
            {
                //Item2 = user Input
                //Item1 = lösung
                if (SetzePageUndIteration())
                {
                    // Same key scheme as the normal load, but page and iteration come from the
                    // success-check sequence; a key without text leaves the previous word in
                    // place.
                    var resource = $"K{currentChapter}P{currentPage}I{currentIteration}";
                    var loesung = Resources.ResourceManager.GetString(resource);

                    if (!string.IsNullOrEmpty(loesung))
                    {
                        Input.Item1.Value = loesung;

                        ImagePath = MediaStore.GetImagePath(currentChapter, currentPage, currentIteration);
                        UserText = string.Empty;
                    }
                }
                else
                {
                    IsBusy = false;
                    // Resetting the position lets a later run start the sequence from 1 again.
                    currentArray = 0;
                    StopMusic();
                    await _navigation.PushModalAsync(new EndScreen(new EndViewModel(_prozent) { currentPage = currentPage, currentChapter = currentChapter }));
                }
            }
            catch (Exception)
            {
            }
            finally
            {

                IsBusy = false;
            }
        }

        // IDisposable
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // _disposed makes repeated calls do nothing, and the player is released only when
            // called with disposing set to true.
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                AudioPlayer?.Dispose();
            }

            _disposed = true;
        }
    }
}
