using BraviVia.PMC.Base;
using BraviVia.PMC.Base.EPG;

namespace BraviVia.PMC.Service.Plugin.EPG.Sync
{
    /// <summary>
    /// Provides static members to check if a certain EPG feature is available.
    /// </summary>
    public class FeatureChecker
    {
        /// <summary>
        /// EPG features
        /// </summary>
        public enum FeatureType
        {
            /// <summary>
            /// EPG sync feature
            /// </summary>
            Sync,
            /// <summary>
            /// EPG cleanup feature
            /// </summary>
            Cleanup,
        }

        /// <summary>
        /// Verifies if a certain EPG feature is/should be enabled.
        /// </summary>
        /// <param name="feature">The feature to check.</param>
        /// <returns>True if the feature is/should be enabled.</returns>
        public static bool HasFeature(FeatureType feature)
        {
            // The result comes only from the base EPG feature flag. The feature argument is not
            // consulted, so Sync and Cleanup always get the same answer.
            return BraviVia.PMC.Base.EPG.FeatureChecker.HasFeature(BraviVia.PMC.Base.EPG.FeatureChecker.FeatureType.FullEPG);
        }
    }
}
