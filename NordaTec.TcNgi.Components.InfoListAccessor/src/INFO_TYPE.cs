namespace NordaTec.TcNgi.Components.InfoListAccessor
{
    /// <summary>
    /// The integer values are what is stored in the list file, so changing them changes how saved
    /// files read.
    /// </summary>
    public enum INFO_TYPE : int
    {
        STANDARD_INFO = 0, // 通常の情報（インフォメータ）を意味する
        SIGNAL_INFO = 1, // 信号情報を意味する

        // the names Model (043) reads the infolist.def entries by
        INFOLIST_TYPE_STANDARD = STANDARD_INFO,
        INFOLIST_TYPE_IOSIGNALINFO = SIGNAL_INFO,
    }
}
