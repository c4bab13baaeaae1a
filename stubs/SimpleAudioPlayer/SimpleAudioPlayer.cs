// Stand-in for the plugin Xam.Plugin.SimpleAudioPlayer (not served here). It stands for a sound
// device: it keeps what it was given and whether it plays, and makes no sound.
using System;
using System.IO;

namespace Plugin.SimpleAudioPlayer
{
    public interface ISimpleAudioPlayer : IDisposable
    {
        bool Load(Stream audioStream);
        void Play();
        void Stop();
    }

    public static class CrossSimpleAudioPlayer
    {
        public static ISimpleAudioPlayer CreateSimpleAudioPlayer() => SimpleAudioPlayer.Last = new SimpleAudioPlayer();
    }

    public unsafe class SimpleAudioPlayer : ISimpleAudioPlayer
    {
        byte[] audio;
        byte* source;

        /// <summary>
        /// The player made last.
        /// </summary>
        public static SimpleAudioPlayer Last { get; internal set; }

        public bool IsPlaying { get; private set; }

        /// <summary>
        /// Copies the stream, since callers dispose it right after Play.
        /// </summary>
        public bool Load(Stream audioStream)
        {
            source = audioStream is UnmanagedMemoryStream memory ? memory.PositionPointer : null;
            var copy = new MemoryStream();
            audioStream.CopyTo(copy);
            audio = copy.ToArray();
            IsPlaying = false;
            return true;
        }

        /// <summary>
        /// Whether the sound was loaded from the same memory as the given stream, as an
        /// embedded resource is each time it is opened.
        /// </summary>
        public bool IsLoadedFrom(UnmanagedMemoryStream stream) => source != null && source == stream.PositionPointer;

        public void Play() => IsPlaying = audio != null;

        public void Stop() => IsPlaying = false;

        /// <summary>
        /// Releases the sound, which stops it.
        /// </summary>
        public void Dispose()
        {
            audio = null;
            Stop();
        }
    }
}
