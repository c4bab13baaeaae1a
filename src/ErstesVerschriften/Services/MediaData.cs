/*
 * Builds dotted path strings for images and sounds from chapter, page and iterator numbers. Every
 * public method first overwrites the shared path field with a prefix. The image and sound getters
 * then pass control to a helper that appends to that field, so a helper must only run right after
 * such a reset.
 */
namespace ErstesVerschriften.Services
{
    public class MediaData : IMediaData
    {
        string path;

        public MediaData() { }

        public string GetImagePath(int chapter, int page, int iterator)
        {
            path = "ErstesVerschriften.Images.Kapitel";

            return ImagePath(chapter, page, iterator);
        }

        public string GetSoundPath(int chapter, int page, int iterator)
        {
            path = "ErstesVerschriften.Sound.Kapitel";

            return SoundPath(chapter, page, iterator);
        }

        public string GetSoundLessonEndGood(int chapter, int page)
        {
            path = "ErstesVerschriften.Sound.AbschlussEinheit";

            // Chapter and page are joined with no separator; for example, chapter 3 and page 2
            // give ErstesVerschriften.Sound.AbschlussEinheit.L32.mp3.
            path += ".L" + chapter.ToString() + page.ToString();
            path += ".mp3";

            return path;
        }

        public string GetSoundLessonEndPerfekt(int chapter, int page)
        {
            path = "ErstesVerschriften.Sound.Unbekannt";

            path += ".K" + chapter.ToString() + "P" + page.ToString() + "Perfekt";

            path += ".mp3";

            return path;
        }

        /// <summary>
        /// Chapter 1 uses the fixed segment SCH01, while other chapters use 0 followed by the
        /// chapter number. Numbers are joined with no separators. For example, GetSoundPath(2, 3,
        /// 4) gives ErstesVerschriften.Sound.Kapitel2.0234.mp3, and GetSoundPath(1, 5, 2) gives
        /// ErstesVerschriften.Sound.Kapitel1.SCH0152.mp3.
        /// </summary>
        string SoundPath(int chapter, int page, int iterator)
        {
            path += chapter.ToString();

            if (chapter == 1)
            {
                path += ".SCH01" + page.ToString() + iterator.ToString();
            }
            else
            {
                path += ".0" + chapter.ToString() + page.ToString() + iterator.ToString();
            }

            path += ".mp3";
            return path;
        }

        /// <summary>
        /// Uses the same naming as SoundPath but ends with the extension .BMP.
        /// </summary>
        string ImagePath(int chapter, int page, int iterator)
        {
            path += chapter.ToString();

            if (chapter == 1)
            {
                path += ".SCH01" + page.ToString() + iterator.ToString();
            }
            else
            {
                path += ".0" + chapter.ToString() + page.ToString() + iterator.ToString();
            }

            path += ".BMP";
            return path;
        }
    }
}
