/*
 * Plays lesson 1 of chapter 1 through the screen, as a child would. StartGame from AppTest
 * switches the named settings on and opens the game, Write taps one letter key after another, and
 * WriteWords writes the remaining words of Words, each followed by OK. The tests read the game's
 * state from the view model bound to the shown page, from the entry's text and colour, from the
 * lines on screen and from the players made for sounds. SimpleAudioPlayer.Last is static, so a
 * test compares it with the player seen before a step to tell whether that step made a sound at
 * all.
 */
using ErstesVerschriften.ViewModels;
using ErstesVerschriften.Views;
using Android;
using Plugin.SimpleAudioPlayer;
using System.IO;
using System.Linq;
using Xamarin.Forms;
using Xunit;

namespace ErstesVerschriften.Tests
{
    public class GameTests : AppTest
    {
        /// <summary>
        /// The lesson's solutions in the order WriteWords writes them; the tests only write them
        /// and never spell them out.
        /// </summary>
        static readonly string[] Words = { Resources.K1P1I1, Resources.K1P1I2, Resources.K1P1I3, Resources.K1P1I4, Resources.K1P1I5 };

        /// <summary>
        /// Cast from the shown page's binding context, so it is valid only while a game page is
        /// shown.
        /// </summary>
        static GameViewModel Game => (GameViewModel)Shown.BindingContext;

        static Entry Eingabe => Find<Entry>(entry => true);

        /// <summary>
        /// Opens a fresh stream of an embedded sound. IsLoadedFrom compares its position pointer
        /// with the one the player was loaded from, and each opening of a resource starts at the
        /// same memory.
        /// </summary>
        static UnmanagedMemoryStream Sound(string name) => (UnmanagedMemoryStream)typeof(App).Assembly.GetManifestResourceStream("ErstesVerschriften.Sound." + name);

        static void Write(string letters)
        {
            // Each letter is one Tap on the key that shows it, so only letters with a key on
            // screen can be written.
            foreach (char letter in letters)
                Tap(letter.ToString());
        }

        /// <summary>
        /// Writes the words from the given one on, each followed by OK.
        /// </summary>
        static void WriteWords(int from = 0)
        {
            foreach (var word in Words.Skip(from))
            {
                Write(word);
                Tap("OK");
            }
        }

        [Fact]
        public void LetterArchWritesTheWordsAndEndsOnTheResultScreen()
        {
            // fehlerAnAus makes a wrong letter load the error sound, which is checked below.
            StartGame("fehlerAnAus");
            Assert.IsType<GamePage>(Shown);
            Assert.Equal("ErstesVerschriften.Images.Bogen.TorbogenGrundschrift.jpg", Game.BackgroundPath);
            Assert.Equal("ErstesVerschriften.Images.Kapitel1.SCH0111.BMP", Game.ImagePath);

            // The x is refused, so the entry keeps only the h, and the player made last holds the
            // error sound.
            Write("hx");
            Assert.Equal("h", Eingabe.Text);
            Assert.True(SimpleAudioPlayer.Last.IsLoadedFrom(Sound("Incorrect.mp3")));

            // OK on an unfinished word turns the entry red and leaves its text as it is, so
            // writing can go on.
            Tap("OK");
            Assert.Equal("h", Eingabe.Text);
            Assert.Equal(Color.Red, Eingabe.BackgroundColor);

            // Finishing the word and tapping OK move to the next picture, clear the entry and
            // colour it green.
            Write(Words[0].Substring(1));
            Tap("OK");
            Assert.Equal("ErstesVerschriften.Images.Kapitel1.SCH0112.BMP", Game.ImagePath);
            Assert.Equal("", Eingabe.Text);
            Assert.Equal(Color.Green, Eingabe.BackgroundColor);

            // With the x and the early OK as the only slips, the lesson ends at 96% on an
            // EndScreen pushed onto the modal stack.
            WriteWords(1);
            Assert.IsType<EndScreen>(Shown);
            Assert.Contains(Shown, Shown.Navigation.ModalStack);
            Assert.Contains("Ergebnis: 96%", Android.Screen.Lines());
        }

        [Fact]
        public void KeyboardTypingTakesBackAWrongLetterAndReturnChecksTheWord()
        {
            // With tastaturAnAus the game takes typed text in place of letter keys.
            StartGame("tastaturAnAus");
            Assert.IsType<GamePageKeyboard>(Shown);
            Assert.Equal("ErstesVerschriften.Images.Kapitel1.SCH0111.BMP", Game.ImagePath);

            // Setting the text twice acts like typing one letter after another, and the wrong
            // second letter is taken back at once.
            Eingabe.Text = "h";
            Eingabe.Text = "hx";
            Assert.Equal("h", Eingabe.Text);

            // A wrong whole word sent with return stays in the entry and turns it red.
            Eingabe.Text = "hun";
            Eingabe.SendCompleted();
            Assert.Equal("hun", Eingabe.Text);
            Assert.Equal(Color.Red, Eingabe.BackgroundColor);

            Eingabe.Text = Words[0];
            Eingabe.SendCompleted();
            Assert.Equal("ErstesVerschriften.Images.Kapitel1.SCH0112.BMP", Game.ImagePath);

            // The password prompt of the menu comes over the game and goes again.
            ((MasterDetailPage)Application.Current.MainPage).IsPresented = true;
            // Assert.Same checks that after the prompt is cancelled, the game still holds this
            // same entry as its keyboard.
            Tap("Abbrechen");
            Assert.Same(Eingabe, Game.CurrentKeyboard);

            // The remaining words are checked with the OK button, the other way to check a word.
            foreach (var word in Words.Skip(1))
            {
                Eingabe.Text = word;
                Tap("OK");
            }
            Assert.IsType<EndScreen>(Shown);
            Assert.Contains("Ergebnis: 96%", Android.Screen.Lines());
        }
    
        [Fact]
        public void FehlerkorrekturWritesTheNextLetterAndIsGoneWhenOff()
        {
            // With fehlerKorrektur on, the game page has one toolbar item, and each tap on it
            // writes the next letter of the word.
            StartGame("fehlerKorrektur");
            Touch.Tap(Shown.ToolbarItems.Single());
            Touch.Tap(Shown.ToolbarItems.Single());
            // Two taps give the first two letters.
            Assert.Equal(Words[0].Substring(0, 2), Eingabe.Text);
            Write(Words[0].Substring(2));
            Tap("OK");
            WriteWords(1);
            // Each of the two help letters costs like a slip: 100 less 2 × 4 makes 92%, which fits
            // 96% for one slip in the other tests.
            Assert.Contains("Ergebnis: 92%", Android.Screen.Lines());

            // Each StartGame starts the app anew. Neither of these games has Fehlerkorrektur on,
            // and both show no toolbar item, whether they use the keyboard or the letter keys.
            StartGame("tastaturAnAus");
            Assert.Empty(Shown.ToolbarItems);
            StartGame();
            Assert.Empty(Shown.ToolbarItems);
        }

        [Fact]
        public void HelpSoundsPlayOnlyWithSprachausgabe()
        {
            // tonAnAus lets the picture's button play the word's sound.
            StartGame("tonAnAus");
            Touch.Tap(Find<ImageButton>(button => true));
            Assert.True(SimpleAudioPlayer.Last.IsPlaying);
            Assert.True(SimpleAudioPlayer.Last.IsLoadedFrom(Sound("Kapitel1.SCH0111.mp3")));
            // Kept so the step below can show that a letter sound stops the help sound that is
            // already playing.
            var hilfe = SimpleAudioPlayer.Last;
            Tap("h");
            Assert.True(SimpleAudioPlayer.Last.IsLoadedFrom(Sound("Buchstaben.h.mp3")));
            Assert.False(hilfe.IsPlaying);

            // Without tonAnAus, neither the button nor a letter makes a new player.
            StartGame();
            var before = SimpleAudioPlayer.Last;
            Touch.Tap(Find<ImageButton>(button => true));
            Tap("h");
            Assert.Same(before, SimpleAudioPlayer.Last);
        }

        [Fact]
        public void ResultScreenPraisesAPerfectLessonAndGoesBackToTheMenu()
        {
            StartGame();
            // No slips: all five words are written right.
            WriteWords();
            // Skip(1) passes over the first screen line. The rest are the lesson number, the text
            // for a perfect lesson, the result and the button.
            Assert.Equal(new[] { "1.1", Resources.K1P1Perfekt, "Ergebnis: 100%", "(Zurück zum Menü)" }, Android.Screen.Lines().Skip(1));
            Assert.True(SimpleAudioPlayer.Last.IsLoadedFrom(Sound("Unbekannt.K1P1Perfekt.mp3")));

            // Going back makes MainPage the main page again, with the chapter list shown.
            Tap("Zurück zum Menü");
            Assert.IsType<MainPage>(Application.Current.MainPage);
            Assert.IsType<ItemsPage>(Shown);
            Assert.Contains("1. Einfache Wörter I", Android.Screen.Lines());
        }

        /// <summary>
        /// Each x before the first word is one wrong letter and costs four points: 1 gives 96%, 6
        /// gives 76%, and 26 would give −4 but shows as 0%. The praise text and praise sound come
        /// only in the 96% case.
        /// </summary>
        [Theory]
        [InlineData(1, "Ergebnis: 96%", true)]
        [InlineData(6, "Ergebnis: 76%", false)]
        [InlineData(26, "Ergebnis: 0%", false)]
        public void ResultScreenPraisesFrom80Percent(int fehler, string ergebnis, bool gelobt)
        {
            StartGame();
            Write(new string('x', fehler));
            // Taken after the x's, so any player made after this point comes from writing the
            // words or from the end screen.
            var before = SimpleAudioPlayer.Last;
            WriteWords();
            var lines = Android.Screen.Lines().ToList();
            Assert.Contains(ergebnis, lines);
            Assert.Equal(gelobt, lines.Contains(Resources.K1P1Good));
            // Praise means a new player that holds the lesson-end sound of chapter 1, lesson 1.
            Assert.Equal(gelobt, SimpleAudioPlayer.Last != before && SimpleAudioPlayer.Last.IsLoadedFrom(Sound("AbschlussEinheit.L11.mp3")));
        }
    }
}
