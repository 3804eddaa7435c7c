/*
 * Log settings: CEIINFO_LOGMODE uses spaced explicit values with -1 for unknown, while
 * CEIINFO_LOGTYPE numbers its kinds 0 to 3.
 */
namespace COTFileReadApp
{
    public enum CEIINFO_LOGMODE
    {
        CEIINFOLOGMODE_UNKNOWN = -1,
        CEIINFOLOGMODE_OFF = 0,
        CEIINFOLOGMODE_STANDARD = 10,
        CEIINFOLOGMODE_DETAILED = 100,
        CEIINFOLOGMODE_SUPERDETAILED = 200
    }

    public enum CEIINFO_LOGTYPE
    {
        CEIINFOLOG_NONE = 0,
        CEIINFOLOG_DEBUG = 1,
        CEIINFOLOG_OPERATION = 2,
        CEIINFOLOG_ERROR = 3
    }
}
