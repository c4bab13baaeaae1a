// Stand-in for Android starting the app, and for its screen and touch: Main starts the activity
// marked MainLauncher, prints the screen shown, waits until standard input ends, sends the app to
// sleep and exits. Start, Screen and Touch do the same for the tests.
using Android.App;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Android
{
    public static class Launcher
    {
        static readonly TimeSpan SaveWait = TimeSpan.FromSeconds(5);

        internal static FormsAppCompatActivity Activity { get; private set; }

        public static int Main()
        {
            Start(Xamarin.Forms.Forms.PropertyStorePath);
            foreach (var line in Screen.Lines())
                Console.WriteLine(line);
            while (Console.In.ReadLine() != null)
            {
            }
            Stop();
            return 0;
        }

        /// <summary>
        /// Starts the activity marked MainLauncher, with Application.Properties kept in the given file.
        /// Returns when the saves of the app's start are done.
        /// </summary>
        public static void Start(string propertyStore)
        {
            // The caller's thread is the main thread; what it awaits goes on where it completes.
            SynchronizationContext.SetSynchronizationContext(null);
            Xamarin.Forms.Forms.PropertyStorePath = propertyStore;

            var type = Assembly.GetExecutingAssembly().GetTypes()
                .Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            var activity = (Activity)Activator.CreateInstance(type);
            Activity = activity as FormsAppCompatActivity;
            activity.Create(null);
            Xamarin.Forms.Forms.Store.WaitForSaves(0, SaveWait);
        }

        /// <summary>
        /// Sends the app to sleep, as Android does when it leaves the screen, and waits for its save.
        /// </summary>
        public static void Stop()
        {
            int saves = Xamarin.Forms.Forms.Store.Saves;
            Activity.Application.SendSleep();
            Xamarin.Forms.Forms.Store.WaitForSaves(saves, SaveWait);
        }
    }

    /// <summary>
    /// What the screen shows.
    /// </summary>
    public static class Screen
    {
        public static Page Shown => Launcher.Activity.Shown;

        /// <summary>
        /// The visible views of the page shown, top to bottom, a list's entries made from its
        /// ItemTemplate as the list on the screen makes them.
        /// </summary>
        public static IEnumerable<Element> Views()
        {
            return Descendants(Shown);
        }

        static IEnumerable<Element> Descendants(Element element)
        {
            if (element is ItemsView list)
                Realize(list);

            IEnumerable<Element> children = element.LogicalChildren;
            if (element is Grid)
                children = children.OrderBy(child => Grid.GetRow((BindableObject)child));

            foreach (var child in children)
            {
                if (child is VisualElement visual && !visual.IsVisible)
                    continue;
                yield return child;
                foreach (var descendant in Descendants(child))
                    yield return descendant;
            }
        }

        /// <summary>
        /// Keeps one view for each item of the list, made from its ItemTemplate.
        /// </summary>
        static void Realize(ItemsView list)
        {
            var items = (list.ItemsSource ?? new object[0]).Cast<object>().ToList();
            foreach (var view in list.LogicalChildren.Where(view => !items.Contains(view.BindingContext)).ToList())
                list.RemoveLogicalChild(view);
            foreach (var item in items.Where(item => list.LogicalChildren.All(view => view.BindingContext != item)))
            {
                var template = list.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, list) : list.ItemTemplate;
                var view = (View)template.CreateContent();
                view.BindingContext = item;
                list.AddLogicalChild(view);
            }
        }

        /// <summary>
        /// The page's title, then the texts of its toolbar items, labels and buttons.
        /// </summary>
        public static IEnumerable<string> Lines()
        {
            yield return $"== {Shown.Title} ==";
            foreach (var item in Shown.ToolbarItems)
                yield return $"[{item.Text}]";
            foreach (var view in Views())
            {
                if (view is Label label && !string.IsNullOrEmpty(label.Text))
                    yield return label.Text;
                else if (view is Button button)
                    yield return $"({button.Text})";
            }
        }
    }

    /// <summary>
    /// A finger on the screen.
    /// </summary>
    public static class Touch
    {
        public static void Tap(Element element)
        {
            switch (element)
            {
                case Button button:
                    button.SendPressed();
                    button.SendReleased();
                    button.SendClicked();
                    break;
                case ImageButton imageButton:
                    imageButton.SendPressed();
                    imageButton.SendReleased();
                    imageButton.SendClicked();
                    break;
                case ToolbarItem item:
                    ((IMenuItemController)item).Activate();
                    break;
                case View view:
                    foreach (var recognizer in view.GestureRecognizers.OfType<TapGestureRecognizer>())
                        recognizer.SendTapped(view);
                    break;
            }
        }
    }
}
