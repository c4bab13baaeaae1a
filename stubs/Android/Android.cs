// Stand-in for Android, which this machine lacks: only what MainActivity and Resource.Designer.cs
// call. Launcher.cs starts the activity marked MainLauncher as Android would.
using System;

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        /// <summary>
        /// On Android this updates the ids of referenced libraries; the stand-in has none.
        /// </summary>
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Android.OS
{
    /// <summary>
    /// The saved state handed to OnCreate; the stand-in never saves any.
    /// </summary>
    public class Bundle
    {
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
    }

    public class Activity
    {
        protected virtual void OnCreate(OS.Bundle savedInstanceState)
        {
        }

        internal void Create(OS.Bundle savedInstanceState) => OnCreate(savedInstanceState);
    }
}
