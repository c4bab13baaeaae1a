/*
 * Shows a modal password page and lets the caller await its answer; the TaskCompletionSource links
 * the buttons' handlers to the awaiting call.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ErstesVerschriften.Helper.Controls
{
    /// <summary>
    /// Asks for the password on a modal page.
    /// </summary>
    public class PasswordBox : IDisposable
    {
        /// <summary>
        /// Gives the text typed when OK is pressed, or null for Abbrechen.
        /// </summary>
        public async Task<string> InputBox(INavigation navigation)
        {
            var antwort = new TaskCompletionSource<string>();
            var eingabe = new Entry { IsPassword = true, Placeholder = "Passwort" };
            var ok = new Button { Text = "OK" };
            var abbrechen = new Button { Text = "Abbrechen" };

            ok.Clicked += async (sender, args) =>
            {
                await navigation.PopModalAsync();
                // Set after the pop finishes, so the caller resumes with the page already gone;
                // TrySetResult does not throw if a result is already set.
                antwort.TrySetResult(eingabe.Text);
            };
            abbrechen.Clicked += async (sender, args) =>
            {
                await navigation.PopModalAsync();
                antwort.TrySetResult(null);
            };

            var page = new ContentPage
            {
                Title = "Passwort",
                Content = new StackLayout { Padding = 20, Children = { eingabe, ok, abbrechen } }
            };
            await navigation.PushModalAsync(page);

            // Completes only when a button is tapped, not when the push ends.
            return await antwort.Task;
        }

        public void Dispose()
        {
        }
    }
}
