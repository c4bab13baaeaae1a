/*
 * Contract that maps a chapter, page and iterator, or a chapter and page, to image and sound path
 * strings.
 */
namespace ErstesVerschriften.Services
{
    public interface IMediaData
    {
        string GetImagePath(int chapter, int page, int iterator);
        string GetSoundPath(int chapter, int page, int iterator);
        string GetSoundLessonEndGood(int chapter, int page);
        string GetSoundLessonEndPerfekt(int chapter, int page);
    }
}
