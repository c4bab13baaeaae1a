using Android;
using System;
using System.IO;
using System.Linq;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ErstesVerschriften.Tests
{
    /// <summary>
    /// Starts the app through the launcher, as Android does, from an empty property store of its own.
    /// </summary>
    public abstract class AppTest : IDisposable
    {
        protected readonly string Store = Path.Combine(Path.GetTempPath(), $"ev-test-{Guid.NewGuid():N}.xml");

        protected void Start() => Launcher.Start(Store);

        public void Dispose() => File.Delete(Store);

        protected static Page Shown => Screen.Shown;

        protected static T Find<T>(Func<T, bool> match) where T : Element => Screen.Views().OfType<T>().First(match);

        /// <summary>
        /// A finger on the text: the button, or the view whose tap gesture holds it.
        /// </summary>
        protected static void Tap(string text)
        {
            Element element = Screen.Views().First(view => view is Label label && label.Text == text || view is Button button && button.Text == text);
            while (!(element is Button) && !(element is View view && view.GestureRecognizers.Any()))
                element = element.Parent;
            Touch.Tap(element);
        }

        protected static void TapToolbar(string text) => Touch.Tap(Shown.ToolbarItems.Single(item => item.Text == text));

        protected static void Set(string setting, object value) => Application.Current.Properties[setting] = value;

        /// <summary>
        /// From the start to the game of chapter 1, lesson 1, with the given settings on.
        /// </summary>
        protected void StartGame(params string[] settingsOn)
        {
            Start();
            foreach (var setting in settingsOn)
                Set(setting, true);
            Tap("1. Einfache Wörter I");
            Tap("1. Was sind das für Tiere?");
            Tap("Starten");
        }
    }
}
