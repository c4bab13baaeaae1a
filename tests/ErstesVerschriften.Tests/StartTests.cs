/*
 * Starts the app and walks its first screens: the chapter list, a chapter's lessons and a lesson's
 * description. The last test pushes pages built with no arguments, taps every button on each and
 * pops it again, ending back on the chapter list.
 */
using Android;
using ErstesVerschriften.Views;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xunit;

namespace ErstesVerschriften.Tests
{
    public class StartTests : AppTest
    {
        [Fact]
        public void StartShowsTheChapterListWithOnlyTheErfolgskontrolleEntry()
        {
            Start();

            Assert.IsType<ItemsPage>(Shown);
            Assert.Equal("Erstes Verschriften", Shown.Title);
            Assert.Contains("1. Einfache Wörter I", Android.Screen.Lines());
            // The assessment entry is the only toolbar item, and its text says it is off in the
            // demo.
            Assert.Equal(new[] { "Erfolgskontrolle im Demomodus deaktiviert" }, Shown.ToolbarItems.Select(item => item.Text));
        }

        [Fact]
        public void ChapterThenLessonOpensItsDescription()
        {
            Start();

            Tap("1. Einfache Wörter I");
            Assert.IsType<ItemDetailPage>(Shown);
            Assert.Contains(Resources.K1Z1, Android.Screen.Lines());

            // Tapping the lesson title K1Z1 in the chapter's list opens its description, with the
            // explanation and a Starten button.
            Tap(Resources.K1Z1);
            Assert.IsType<ItemDescriptionPage>(Shown);
            Assert.Contains(Resources.K1Z1Erklaerung, Android.Screen.Lines());
            Assert.Contains("(Starten)", Android.Screen.Lines());
        }

        [Fact]
        public async Task PagesMadeWithoutAViewModelCanBeShownAndLeft()
        {
            Start();
            foreach (var page in new Page[] { new ItemDetailPage(), new ItemDescriptionPage(), new GamePageKeyboard() })
            {
                await Shown.Navigation.PushAsync(page);
                Assert.Same(page, Shown);
                // ToList takes the buttons before tapping, since a tap may change the views that
                // Screen.Views walks.
                foreach (var button in Screen.Views().OfType<Button>().ToList())
                    Touch.Tap(button);
                await Shown.Navigation.PopAsync();
            }
            // Each pop returns to the chapter list, from which every page was pushed.
            Assert.IsType<ItemsPage>(Shown);
        }
    }
}
