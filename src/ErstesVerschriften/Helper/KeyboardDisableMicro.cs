using Xamarin.Forms;

namespace ErstesVerschriften.Helper
{
    /// <summary>
    /// The entry of the keyboard page.
    /// </summary>
    public class KeyboardDisableMicro : Entry
    {
    }
}
