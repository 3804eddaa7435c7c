using System;
using System.Runtime.InteropServices;
using COTFileReadApp;

namespace COTFileCreateApp
{
    /// <summary>
    /// デリゲート関数の定義
    /// </summary>
    public delegate int CallBack(
        ref CEIINFOOUTPUTINFOW lpInfo,    // ログ内容
        IntPtr lParam                     // コールバック呼出時に使用する追加情報
    );

    /// <summary>
    /// ログの記録状態を示す値
    /// </summary>
    public enum CEIINFO_LOGMODE
    {
        /// <summary>
        /// Larger values mean more detailed logging; UNKNOWN is -1 and stays below OFF.
        /// </summary>
        CEIINFOLOGMODE_UNKNOWN      = -1,       //  (C言語▲(-1))
        CEIINFOLOGMODE_OFF          =  0,       //  ログを記録しない(C言語▼)
        CEIINFOLOGMODE_STANDARD     =  10,      //  標準(C言語▲)
        CEIINFOLOGMODE_DETAILED     =  100,     //  高(C言語▲)
        CEIINFOLOGMODE_SUPERDETAILED=  200,     //  最高(C言語▲)
    }

    /// <summary>
    /// ログの種別を示す値
    /// </summary>
    public enum CEIINFO_LOGTYPE
    {
        /// <summary>
        /// Values are passed as the numeric dwFlags of CEIINFOOUTPUTINFOW, so they must match the
        /// native log library's constants.
        /// </summary>
        CEIINFOLOG_NONE             = 0,        // (C言語▲)
        CEIINFOLOG_DEBUG            = 1,        // デバッグ用ログ(C言語▲)
        CEIINFOLOG_OPERATION        = 2,        // 操作ログ(C言語▲)
        CEIINFOLOG_ERROR            = 3,        // エラーログ(C言語▲)
    }

    /// <summary>
    /// ※ログ出力用データの送受に使用する構造体
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct CEIINFOOUTPUTINFOW
    {
        /// <summary>
        /// 構造体のサイズ(CeiInfoLog側で使用されるため、ppi側からは設定を行わない)
        /// </summary>
        public uint cbSizse;

        /// <summary>
        /// ※ウインドウハンドル
        /// </summary>
        public IntPtr hWnd;

        /// <summary>
        /// ※画像ファイル名
        /// </summary>
        [MarshalAs(UnmanagedType.LPWStr)]
        public string lpszFileName;

        /// <summary>
        /// ※言語
        /// 内容は下記参照。「定数値」
        /// LANGID_JPN 日本語(C言語▲)
        /// LANGID_USA 英語(C言語▲)
        /// </summary>
        public ushort wLangId;

        /// <summary>
        /// ※ログファイルのフルパス
        /// </summary>
        [MarshalAs(UnmanagedType.LPWStr)]
        public string lpszLogPath;

        /// <summary>
        /// ※ログ時間
        /// </summary>
        public SYSTEMTIME tm;

        /// <summary>
        /// ※ログ種別
        /// 内容は下記参照。「定数値」
        /// CEIINFOLOG_DEBUG デバッグ用ログ(C言語▲)
        /// CEIINFOLOG_OPERATION 操作ログ(C言語▲)
        /// CEIINFOLOG_ERROR エラーログ(C言語▲)
        /// </summary>
        public uint dwFlags;
    }

    /// <summary>
    /// Field order and types must match the native struct exactly, because the layout is
    /// sequential. The lpfn delegate is marshalled as a function pointer, so the delegate must stay
    /// referenced for as long as native code can call it, or it may be garbage collected.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CEIINFOREGISTERMODULEINFO
    {
        /// <summary>
        /// 構造体サイズ(sizeof)
        /// </summary>
        public uint cbSizse;

        /// <summary>
        /// モジュールハンドル
        /// </summary>
        public IntPtr hModule;

        /// <summary>
        /// コールバック関数
        /// </summary>
        public CallBack lpfn;

        /// <summary>
        /// コールバックへの引数
        /// </summary>
        public IntPtr lParam;
    }
}
