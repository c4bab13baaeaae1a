/*
 * Sets only the title, Hilfe, on the base view model.
 */
namespace ErstesVerschriften.ViewModels
{
    public class AboutViewModel : BaseViewModel
    {
        public AboutViewModel()
        {
            Title = "Hilfe";
        }
    }
}
