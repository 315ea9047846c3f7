// ReSharper disable once CheckNamespace

namespace com.adjust.sdk
{
    /// <summary>
    /// 'Sandbox' mode should be used for testing purposes before going live.
    /// </summary>
    public enum AdjustEnvironment
    {
        /// <summary>
        /// Choose this option only before going live and not in production
        /// </summary>
        Sandbox,

        /// <summary>
        /// Choose this option before going live (release build)
        /// </summary>
        Production
    }
}
