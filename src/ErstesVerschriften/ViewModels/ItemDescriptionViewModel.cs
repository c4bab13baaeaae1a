/*
 * Supplies title, text and button label for a description page, built in one of two ways. The Item
 * constructor sets the title and a load command that fetches the text for the inherited chapter
 * and page from PageTextData. The chapter constructor fills the success-check title and text for
 * that chapter directly and creates no load command.
 */
using ErstesVerschriften.Models;
using ErstesVerschriften.Services;
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ErstesVerschriften.ViewModels
{
    public class ItemDescriptionViewModel : BaseViewModel
    {
        private String btnText = string.Empty;


        public ItemDescriptionViewModel(Item item)
        {
            Title = item.Text;
            LoadItemCommand = new Command(async () => await ExecuteLoadItemCommand());
        }

        /// <summary>
        /// All text is set here at once, so LoadItemCommand stays unassigned for this constructor.
        /// </summary>
        public ItemDescriptionViewModel(int currentChapter)
        {
            this.currentChapter = currentChapter;
            Title = PageTextData.GetErfolgskontrolleTitel(currentChapter, false);
            Text = PageTextData.GetErfolgskontrolleText(currentChapter, false);
            ButtonText = Resources.ResourceManager.GetString("Starten");
        }

        public void OnAppearing()
        {
            currentStyle();
        }

        public Command LoadItemCommand { get; set; }

        async Task ExecuteLoadItemCommand()
        {
            IsBusy = true;
            try
            {
                // A null result throws when its Text is read; the catch logs it and Text keeps its
                // old value.
                Text = (await PageTextData.GetItemAsync(currentChapter, currentPage, true)).Text;
                ButtonText = Resources.ResourceManager.GetString("Starten");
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

        public string ButtonText
        {
            get => btnText;
            set => SetProperty(ref btnText, value);
        }
    }
}
