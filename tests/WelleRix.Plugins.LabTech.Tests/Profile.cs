using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WelleRix.Plugins.LabTech.Tests
{
    /// <summary>
    /// Gives each test its own per-user folder, where the plug-in keeps its profile.
    /// </summary>
    public static class Profile
    {
        public static string New()
        {
            // A new GUID folder under the temp path on each call, so no test sees another's
            // profile.
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "valtarix-tests", Guid.NewGuid().ToString())).FullName;
            // The plug-in's profile folder lies under XDG_DATA_HOME.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", folder);
            return folder;
        }
    }
}
