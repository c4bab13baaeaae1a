// Stand-in for the Forms Android platform (Xamarin.Forms.Platform.Android), which needs Android.
// LoadApplication does the platform's part that Forms core leaves to it: it starts the app, keeps
// track of the page shown and sends Appearing and Disappearing as the pages come and go.
using Android.App;
using System.Collections.Generic;
using System.Linq;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : Activity
    {
        readonly List<Page> modals = new List<Page>();
        readonly List<Page> appeared = new List<Page>();
        readonly HashSet<Page> watched = new HashSet<Page>();
        int updates;

        internal Application Application { get; private set; }

        protected void LoadApplication(Application application)
        {
            Application = application;
            application.ModalPushed += (sender, args) => { modals.Add(args.Modal); Update(); };
            application.ModalPopped += (sender, args) => { modals.Remove(args.Modal); Update(); };
            application.PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == nameof(Application.MainPage))
                {
                    // The modal pages go with the page they were shown over, as on Android.
                    modals.Clear();
                    Update();
                }
            };
            application.SendStart();
            Update();
        }

        /// <summary>
        /// The page in front: the top modal page, else the front page of MainPage.
        /// </summary>
        internal Page Shown => Front(modals.LastOrDefault() ?? Application.MainPage);

        static Page Front(Page page)
        {
            switch (page)
            {
                case FlyoutPage flyout: return Front(flyout.IsPresented ? flyout.Flyout : flyout.Detail);
                case NavigationPage navigation: return Front(navigation.CurrentPage);
                default: return page;
            }
        }

        /// <summary>
        /// The pages a user sees: a container and what it shows of its children.
        /// </summary>
        IEnumerable<Page> Visible(Page page)
        {
            if (page == null)
                yield break;

            Watch(page);
            yield return page;

            IEnumerable<Page> children;
            switch (page)
            {
                case FlyoutPage flyout: children = flyout.IsPresented ? new[] { flyout.Detail, flyout.Flyout } : new[] { flyout.Detail }; break;
                case NavigationPage navigation: children = new[] { navigation.CurrentPage }; break;
                default: children = new Page[0]; break;
            }
            foreach (var visible in children.SelectMany(Visible))
                yield return visible;
        }

        /// <summary>
        /// Follows the navigation of the containers on the screen.
        /// </summary>
        void Watch(Page page)
        {
            if (!watched.Add(page))
                return;

            switch (page)
            {
                case NavigationPage navigation:
                    navigation.Pushed += (sender, args) => Update();
                    navigation.Popped += (sender, args) => Update();
                    navigation.PoppedToRoot += (sender, args) => Update();
                    break;
                case FlyoutPage flyout:
                    flyout.IsPresentedChanged += (sender, args) => Update();
                    break;
            }
        }

        /// <summary>
        /// Pages no longer seen disappear, then pages now seen appear. A page's handler that
        /// navigates starts a newer update, which takes over.
        /// </summary>
        void Update()
        {
            int update = ++updates;
            var now = Visible(modals.LastOrDefault() ?? Application.MainPage).ToList();
            foreach (var page in appeared.Except(now).Reverse().ToList())
            {
                if (update != updates)
                    return;
                appeared.Remove(page);
                page.SendDisappearing();
            }
            foreach (var page in now.Except(appeared).ToList())
            {
                if (update != updates)
                    return;
                appeared.Add(page);
                page.SendAppearing();
            }
        }
    }
}
