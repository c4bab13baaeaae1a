using ErstesVerschriften.Views;
using System.Linq;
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
            Assert.Equal(new[] { "Erfolgskontrolle im Demomodus deaktiviert" }, Shown.ToolbarItems.Select(item => item.Text));
        }

        [Fact]
        public void ChapterThenLessonOpensItsDescription()
        {
            Start();

            Tap("1. Einfache Wörter I");
            Assert.IsType<ItemDetailPage>(Shown);
            Assert.Contains(Resources.K1Z1, Android.Screen.Lines());

            Tap(Resources.K1Z1);
            Assert.IsType<ItemDescriptionPage>(Shown);
            Assert.Contains(Resources.K1Z1Erklaerung, Android.Screen.Lines());
            Assert.Contains("(Starten)", Android.Screen.Lines());
        }
    }
}
