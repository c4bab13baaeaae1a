/*
 * Page text source: items per chapter and page, plus two chapter strings; PageTextDataStore
 * implements it for Item and ignores forceRefresh.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ErstesVerschriften.Services
{
    public interface IPageTextData<T>
    {
        Task<IEnumerable<T>> GetItemsAsync(int chapter, int page, bool forceRefresh = false);
        Task<T> GetItemAsync(int chapter, int page, bool forceRefresh = false);
        string GetErfolgskontrolleTitel(int chapter, bool forceRefresh = false);
        string GetErfolgskontrolleText(int chapter, bool forceRefresh = false);
    }
}
