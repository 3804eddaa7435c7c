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

        /// <summary>
        /// Creates the engine and shares it; on this machine that is the stand-in from
        /// stubs/FREngine.
        /// </summary>
        public void Load()
        {
            engine = new FREngineStub.Engine();
        }

        /// <summary>
        /// Releases the shared engine.
        /// </summary>
        public void Unload()
        {
            engine = null;
        }
    }
}
