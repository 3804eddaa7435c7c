/*
 * Message codes 32816 to 32819, plus APP_FILE_OPEN_ID at 32816 + 2112 = 34928.
 */
namespace COTFileReadApp
{
    public enum COT_FILE_MESSAGE : int
    {
        APP_FILE_OPEN_ID = 32816 + 2112,
        APP_FILE_OPEN_START = 32816,
        APP_FILE_OPEN_ONE_PAGE = 32817,
        APP_FILE_OPEN_FINISH = 32818,
        APP_FILE_OPEN_ERROR = 32819
    }
}
