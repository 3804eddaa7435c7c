/*
 * Empty subclass of EngineLoader; adds no fields or behavior of its own.
 */
using COTFileCreateApp;

namespace OCRProcessingApp
{
    class CDetectZoneTextForABBYY:EngineLoader
    {
        public CDetectZoneTextForABBYY()
        {
        }

        ~CDetectZoneTextForABBYY()
        {
        }
    }

}
