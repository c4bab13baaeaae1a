/*
 * Checks the word-matching rules and the media and assessment tables without driving the screen. A
 * ValidatablePair holds the solution in Item1 and the input in Item2: Compare tells whether the
 * input is still a beginning of the solution, and Validate whether it is the whole solution. The
 * last test builds every resource name the demo lesson can ask for and checks each one against the
 * assembly's embedded resources.
 */
using ErstesVerschriften.Services;
using ErstesVerschriften.Validators;
using ErstesVerschriften.Validators.Rules;
using ErstesVerschriften.ViewModels;
using System.Linq;
using Xunit;

namespace ErstesVerschriften.Tests
{
    public class RuleTests : AppTest
    {
        [Theory]
        [InlineData("hu", true, false)]
        [InlineData("hx", false, false)]
        [InlineData("hunde", false, false)]
        [InlineData("", true, false)]
        [InlineData("hund", true, true)]
        public void PairComparesTheBeginningAndValidatesTheWholeWord(string eingabe, bool anfang, bool gueltig)
        {
            // With hund as the solution, any beginning of it, the empty one included, compares
            // true, while a wrong letter or an extra letter compares false. Only the whole word
            // validates, and Item2.IsValid follows Validate.
            var pair = new ValidatablePair<string>();
            pair.Item1.Validations.Add(new IsNotNullOrEmptyRule<string>());
            pair.Validations.Add(new MatchPairValidationRule<string>());
            pair.Item1.Value = "hund";
            pair.Item2.Value = eingabe;

            Assert.Equal(anfang, pair.Compare());
            Assert.Equal(gueltig, pair.Validate());
            Assert.Equal(gueltig, pair.Item2.IsValid);
        }

        [Fact]
        public void PairWithoutSolutionIsNotValid()
        {
            // With nothing in Item1, the pair does not validate.
            var pair = new ValidatablePair<string>();
            pair.Item1.Validations.Add(new IsNotNullOrEmptyRule<string>());
            pair.Validations.Add(new MatchPairValidationRule<string>());

            Assert.False(pair.Validate());
        }

        [Fact]
        public void MediaNamesForChapterOneAndAnother()
        {
            var media = new MediaData();

            // Chapter 1 names put SCH0 before the three digits, so (1, 2, 3) gives SCH0123. Other
            // chapters put only 0 before them, so (2, 3, 4) gives 0234.
            Assert.Equal("ErstesVerschriften.Images.Kapitel1.SCH0123.BMP", media.GetImagePath(1, 2, 3));
            Assert.Equal("ErstesVerschriften.Sound.Kapitel1.SCH0123.mp3", media.GetSoundPath(1, 2, 3));
            Assert.Equal("ErstesVerschriften.Images.Kapitel2.0234.BMP", media.GetImagePath(2, 3, 4));
            Assert.Equal("ErstesVerschriften.Sound.Kapitel2.0234.mp3", media.GetSoundPath(2, 3, 4));
            // The lesson-end sounds put the two numbers into names such as L32 and K3P2Perfekt.
            Assert.Equal("ErstesVerschriften.Sound.AbschlussEinheit.L32.mp3", media.GetSoundLessonEndGood(3, 2));
            Assert.Equal("ErstesVerschriften.Sound.Unbekannt.K3P2Perfekt.mp3", media.GetSoundLessonEndPerfekt(3, 2));
        }

        [Fact]
        public void ErfolgskontrolleStepsAndNullOutsideTheTables()
        {
            var data = new ErfolgskontrolleData();

            // Each result is a pair of ints. The first argument is valid from 1 to 8, and the
            // second runs against a table of its own for each first argument: 9 is past the end
            // for 1, 25 is inside the table for 8, and 0 gives null.
            Assert.Equal(new[] { 1, 3 }, data.GetErfolgskontrolleIteration(1, 1));
            Assert.Equal(new[] { 2, 9 }, data.GetErfolgskontrolleIteration(5, 3));
            Assert.Equal(new[] { 8, 10 }, data.GetErfolgskontrolleIteration(8, 25));
            Assert.Null(data.GetErfolgskontrolleIteration(1, 9));
            Assert.Null(data.GetErfolgskontrolleIteration(1, 0));
            Assert.Null(data.GetErfolgskontrolleIteration(0, 1));
            Assert.Null(data.GetErfolgskontrolleIteration(9, 1));
        }

        [Fact]
        public void EveryResourceTheDemoAsksForIsEmbedded()
        {
            // Start is needed because GetBogenImage reads druckschriftAnAus from the running app.
            Start();
            var media = new MediaData();
            // Collects the pictures and sounds of the five words, the letter sounds, the frame,
            // the error sound and the two lesson-end sounds.
            var names = Enumerable.Range(1, 5).SelectMany(wort => new[] { media.GetImagePath(1, 1, wort), media.GetSoundPath(1, 1, wort) })
                .Concat("abdefghijklmnopqrstuvwxzäöü".Select(buchstabe => $"ErstesVerschriften.Sound.Buchstaben.{buchstabe}.mp3"))
                .Concat(new[]
                {
                    "ErstesVerschriften.Images.Bogen.schreibwort-rahmen.png",
                    "ErstesVerschriften.Sound.Incorrect.mp3",
                    media.GetSoundLessonEndGood(1, 1),
                    media.GetSoundLessonEndPerfekt(1, 1),
                });
            foreach (var druckschrift in new[] { false, true })
            {
                Set("druckschriftAnAus", druckschrift);
                // ToList fixes the arch names while the setting holds this round's value. Left
                // lazy, both rounds would read the setting only at Except, after it had become
                // true.
                names = names.Concat(new[] { 1, 5 }.Select(kapitel => new BaseViewModel { currentChapter = kapitel }.GetBogenImage())).ToList();
            }

            // Except leaves every name that is asked for but not embedded.
            Assert.Empty(names.Except(typeof(App).Assembly.GetManifestResourceNames()));
        }
    }
}
