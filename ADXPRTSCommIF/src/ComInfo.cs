namespace ADXPRTSCommIF
{
    //-------------------------------------------------------------------
    /// <summary>
    /// ADXP_RTSDrvIFの共通定義
    /// </summary>
    //-------------------------------------------------------------------
    public class ComInfo
    {
        /// <summary>
        /// オブジェクトURI
        /// </summary>
        public const string k_objUri = "ComServer";

        /// <summary>
        /// オブジェクトURI
        /// </summary>
        public const string k_objUriClient = "ComClient";
    }
}
