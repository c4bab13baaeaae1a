/*
 * Drives the chapter list page. Items are filled from PageTextData for the inherited chapter and
 * page. Selecting an item opens either a detail page or a success-check description page,
 * depending on ErfolgskontrolleAktiv. That flag flips only when the password entered in a
 * PasswordBox equals LoadLehrerPsw(). The help command pushes an AboutPage. The INavigation
 * constructor wires every command. The Item constructor builds a minimal instance for a detail
 * page and wires only the load command.
 */
using ErstesVerschriften.Helper.Controls;
using ErstesVerschriften.Models;
using ErstesVerschriften.Views;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Resources;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ErstesVerschriften.ViewModels
{
    public class ItemsViewModel : BaseViewModel
    {
        private Item _selectedItem;
        private String erfolgskontrolleText = string.Empty;
        private String helpText = string.Empty;
        /// <summary>
        /// Decides which page a tap opens; starts false and is toggled only by PasswordCheck.
        /// </summary>
        private bool erfolgskontrolleAktiv = false;

        /// <summary>
        /// Assigned only by the INavigation constructor; the Item constructor leaves it unset.
        /// </summary>
        private INavigation _navigation { get; set; }
        public ObservableCollection<Item> Items { get; set; }
        public Command<Item> ItemTapped { get; }
        public Command LoadItemsCommand { get; set; }
        public Command AddItemCommand { get; }

        public Command HelpCommand { get; }
        public String ErfolgskontrolleText
        {
            get => erfolgskontrolleText;
            set => SetProperty(ref erfolgskontrolleText, value);
        }
        public String HelpText
        {
            get => helpText;
            set => SetProperty(ref helpText, value);
        }

        public bool ErfolgskontrolleAktiv
        {
            get => erfolgskontrolleAktiv;
            set => SetProperty(ref erfolgskontrolleAktiv, value);
        }
        public Item SelectedItem
        {
            get => _selectedItem;
            // Every assignment, null included, calls OnItemSelected; null returns early there, so
            // the reset in OnAppearing never navigates.
            set
            {
                SetProperty(ref _selectedItem, value);

                OnItemSelected(value);
            }
        }

        public ItemsViewModel(INavigation navigation)
        {
            _navigation = navigation;
            Title = Resources.ResourceManager.GetString("AppTitle");
            Items = new ObservableCollection<Item>();
            LoadItemsCommand = new Command(async () => await ExecuteLoadItemsCommand());
            ItemTapped = new Command<Item>(OnItemSelected);
            ErfolgskontrolleAktiv = false;
            HelpText = "Hilfe zur Bedienung ";
            AddItemCommand = new Command(async () => await OnAddItem());
            HelpCommand = new Command(async () => await OnHelp());

            // The status text is the same fixed string whatever the flag's value.
            ChangeErfolgsKontrolleText();
        }

        public ItemsViewModel(Item item)
        {
            Title = item.Text;

            Items = new ObservableCollection<Item>();
            LoadItemsCommand = new Command(async () => await ExecuteLoadItemsCommand());
        }

        public void OnAppearing()
        {
            // IsBusy is raised here and lowered in the finally block of ExecuteLoadItemsCommand.
            IsBusy = true;
            SelectedItem = null;
            currentStyle();
        }

        async Task ExecuteLoadItemsCommand()
        {
            IsBusy = true;

            try
            {
                // Cleared before refilling so repeated loads don't duplicate entries.
                Items.Clear();
                var items = await PageTextData.GetItemsAsync(currentChapter, currentPage, true);
                foreach (var item in items)
                {
                    Items.Add(item);
                }
            }
            catch (Exception exception)
            {
                Debug.WriteLine(exception.ToString());
            }
            finally
            {
                IsBusy = false;
            }
        }

        async Task OnAddItem()
        {
            await PasswordCheck();
        }

        async Task PasswordCheck()
        {
            using (var passwordbox = new PasswordBox())
            {
                // The box is shown through the app main page's navigation, not _navigation, and is
                // disposed after use.
                var result = await passwordbox.InputBox(Application.Current.MainPage.Navigation);
                // Only an exact match toggles the mode; any other input, including a cancelled
                // box, leaves it as is.
                if (result == LoadLehrerPsw())
                {
                    ErfolgskontrolleAktiv = !ErfolgskontrolleAktiv;
                    ChangeErfolgsKontrolleText();
                }
            }
        }

        public void ChangeErfolgsKontrolleText()
        {
            IsBusy = true;
            ErfolgskontrolleText = "Erfolgskontrolle im Demomodus deaktiviert";
            IsBusy = false;
        }

        /// <summary>
        /// Shared by ItemTapped and the SelectedItem setter.
        /// </summary>
        async void OnItemSelected(Item item)
        {
            if (item == null)
                return;

            // Chapter numbers are 1-based list positions: the third item gives chapter 3; an item
            // not in Items gives IndexOf -1, so chapter 0.
            int chapter = Items.IndexOf(item) + 1;
            if (ErfolgskontrolleAktiv == false)
            {
                // The new view model gets the computed chapter and this instance's page through
                // the object initializer before the page loads its items.
                await _navigation.PushAsync(new ItemDetailPage(new ItemsViewModel(item) { currentChapter = chapter, currentPage = currentPage }));
            }
            else
            {
                await _navigation.PushAsync(new ItemDescriptionPage(new ItemDescriptionViewModel(chapter)));
            }
        }

        async Task OnHelp()
        {
            // Help always opens on the navigation stack passed to the constructor.
            await _navigation.PushAsync(new AboutPage());

        }
    }
}
