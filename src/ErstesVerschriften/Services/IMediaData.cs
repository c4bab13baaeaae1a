namespace ErstesVerschriften.Services
{
    public interface IMediaData
    {
        string GetImagePathAsync(int chapter, int page, int iterator);
        string GetSoundPathAsync(int chapter, int page, int iterator);
        string GetSoundLessonEndGood(int chapter, int page);
        string GetSoundLessonEndPerfekt(int chapter, int page);
    }
}
