using FREngine;

namespace COTFileCreateApp
{
    /// <summary>
    /// Base class that shares one static engine instance across all derived objects.
    /// </summary>
    class EngineLoader
    {
        /// <summary>
        /// Must be set before any engine-dependent method runs.
        /// </summary>
        public static IEngine engine { get; set; }
    }
}
