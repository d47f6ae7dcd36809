using System;

namespace GooglePlayGames
{
    /// <summary>
    /// VersionKey holds the same value as VersionKeyU5. Change both together with VersionString and
    /// VersionInt when the version changes, or code comparing these keys will disagree.
    /// </summary>
    public class PluginVersion
    {
        /// <summary>
        /// String key that can be used to identify the native plugin used by the current build.
        /// </summary>
        public const string VersionKeyCPP = "00911";

        /// <summary>
        /// String key that can be used to identify the native plugin used by the current build.
        /// </summary>
        public const string VersionKeyU5 = "00915";

        /// <summary>
        /// Integer that represents the current version of the plugin.
        /// </summary>
        public const int VersionInt = 2325;

        /// <summary>
        /// String friendly version readout.
        /// </summary>
        public const string VersionString = "0.9.15";

        /// <summary>
        /// String key that can be used to identify the native plugin used by the current build.
        /// </summary>
        public const string VersionKey = "00915";

        /// <summary>
        /// Minimum gms core version code that the plugin was tested against.
        /// </summary>
        public const int MinGmsCoreVersionCode = 0;
    }
}
