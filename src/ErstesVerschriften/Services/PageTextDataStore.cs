using ErstesVerschriften.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ErstesVerschriften.Services
{
    /// <summary>
    /// Reads the texts of the pages from Resources: chapter 0 is the start screen (MainScreenZ1,
    /// MainScreenZ2, ...), chapter N lists its lessons KNZ1, KNZ2, ... and lesson P of chapter N
    /// is described by KNZPErklaerung.
    /// </summary>
    public class PageTextDataStore : IPageTextData<Item>
    {
        public Task<IEnumerable<Item>> GetItemsAsync(int chapter, int page, bool forceRefresh = false)
        {
            var prefix = chapter == 0 ? "MainScreenZ" : $"K{chapter}Z";
            var items = new List<Item>();
            for (int zeile = 1; Resources.ResourceManager.GetString(prefix + zeile) is string text; zeile++)
            {
                items.Add(new Item { Text = text });
            }
            return Task.FromResult<IEnumerable<Item>>(items);
        }

        public Task<Item> GetItemAsync(int chapter, int page, bool forceRefresh = false)
        {
            return Task.FromResult(new Item { Text = Resources.ResourceManager.GetString($"K{chapter}Z{page}Erklaerung") });
        }

        public string GetErfolgskontrolleTitel(int chapter, bool forceRefresh = false)
        {
            return Resources.ResourceManager.GetString($"ErfolgskontrolleTitel{chapter}");
        }

        public string GetErfolgskontrolleText(int chapter, bool forceRefresh = false)
        {
            return Resources.ResourceManager.GetString($"ErfolgskontrolleText{chapter}");
        }
    }
}
