/*
 * Shared base for the view models: it holds bindable page state, namely the busy flag, title, text
 * and the chapter, page and iteration counters, and raises PropertyChanged through SetProperty
 * only when a value really changes. It also reads settings kept in Application.Current.Properties,
 * where an absent key counts as false or, for the password, falls back to Resources.LehrerPsw. The
 * print-script setting, together with the current chapter, picks the arch background image and
 * swaps the global BaseStyle label style.
 */
using ErstesVerschriften.Models;
using ErstesVerschriften.Services;
using ErstesVerschriften.Validators;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace ErstesVerschriften.ViewModels
{
    // Basisklasse für alle Viewmodels
    public class BaseViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Looked up through DependencyService on every read rather than stored in a field.
        /// </summary>
        public IPageTextData<Item> PageTextData => DependencyService.Get<IPageTextData<Item>>();

        public event PropertyChangedEventHandler PropertyChanged;

        private bool isBusy;
        public bool IsBusy
        {
            get { return isBusy; }
            set { SetProperty(ref isBusy, value); }
        }

        private string title = string.Empty;
        public string Title
        {
            get { return title; }
            set { SetProperty(ref title, value); }
        }

        private string text = string.Empty;
        public string Text
        {
            get { return text; }
            set { SetProperty(ref text, value); }
        }
        /// <summary>
        /// All three position counters start at -1 until a caller assigns them; GetBogenImage and
        /// the resource keys built by derived view models read them.
        /// </summary>
        private int cPage = -1;
        public int currentPage
        {
            get { return cPage; }
            set { SetProperty(ref cPage, value); }
        }
        private int chapter = -1;
        public int currentChapter
        {
            get { return chapter; }
            set { SetProperty(ref chapter, value); }
        }
        private int iteration = -1;
        public int currentIteration
        {
            get { return iteration; }
            set { SetProperty(ref iteration, value); }
        }
        public bool LoadTastatur()
        {
            // Settings are read back through ToString and Convert.ToBoolean, so a stored value
            // whose text is not True or False makes Convert throw a FormatException.
            if (!Application.Current.Properties.ContainsKey("tastaturAnAus"))
                return false;

            return Convert.ToBoolean(Application.Current.Properties["tastaturAnAus"].ToString());
        }
        /// <summary>
        /// The teacher password saved in the menu, or Resources.LehrerPsw while none is saved.
        /// </summary>
        public static string LoadLehrerPsw()
        {
            if (!Application.Current.Properties.ContainsKey("password"))
                return Resources.LehrerPsw;

            return Application.Current.Properties["password"].ToString();
        }
        public bool LoadTon()
        {
            if (!Application.Current.Properties.ContainsKey("tonAnAus"))
                return false;

            return Convert.ToBoolean(Application.Current.Properties["tonAnAus"].ToString());
        }
        public string GetBogenImage()
        {
            // An absent key means print script is off, so the basic-script images are the default.
            bool isDruckschriftOn = Application.Current.Properties.ContainsKey("druckschriftAnAus")
                ? Convert.ToBoolean(Application.Current.Properties["druckschriftAnAus"].ToString())
                : false;

            // Chapter 5 is the switching point: chapters below 5, including the initial -1, take
            // the first image of each script, and chapter 5 or above takes the Kap5 variant. For
            // example, print script on with chapter 3 gives TorbogenDruckschrift.jpg.
            if (isDruckschriftOn && currentChapter < 5)
            {
                return "ErstesVerschriften.Images.Bogen.TorbogenDruckschrift.jpg";
            }
            else if (isDruckschriftOn && currentChapter >= 5)
            {
                return "ErstesVerschriften.Images.Bogen.TorbogenDruckschriftKap5.jpg";
            }
            else if (!isDruckschriftOn && currentChapter < 5)
            {
                return "ErstesVerschriften.Images.Bogen.TorbogenGrundschrift.jpg";
            }
            else
            {
                return "ErstesVerschriften.Images.Bogen.TorbogenGrundschriftKap5.jpg";
            }
        }

        public void currentStyle()
        {
            bool isDruckschriftOn = Application.Current.Properties.ContainsKey("druckschriftAnAus")
                ? Convert.ToBoolean(Application.Current.Properties["druckschriftAnAus"].ToString())
                : false;

            if (isDruckschriftOn)
            {
                // Overwrites the BaseStyle entry in the application resources with one of the two
                // label styles, so elements that reference BaseStyle dynamically follow the
                // setting.
                Application.Current.Resources["BaseStyle"] = Application.Current.Resources["LabelFuturaStyle"];
            }
            else
            {
                Application.Current.Resources["BaseStyle"] = Application.Current.Resources["LabelGrundStyle"];
            }
        }

        protected bool SetProperty<T>(ref T backingStore, T value,
            [CallerMemberName] string propertyName = "",
            Action onChanged = null)
        {
            // When the default comparer finds the values equal, it returns false without running
            // onChanged or raising the event, so setting Title to the same string twice notifies
            // only once.
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            // onChanged runs before listeners are told, so they already see its effects.
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // The delegate is copied before the null check, so a handler removed in between cannot
            // cause a NullReferenceException on the call.
            var changed = PropertyChanged;
            if (changed == null)
                return;

            changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
