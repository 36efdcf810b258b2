/*
 * Controls a window whose title starts with "AdaptCAS [" by posting WM_COMMAND messages with fixed
 * command ids; each method posts once and returns without waiting for the window to act.
 */
namespace quatetra
{
    public class cas
    {
        /// <summary>
        /// Command ids sent as the WM_COMMAND identifier; the receiving window decides what each
        /// one does.
        /// </summary>
        const int ID_CONNECT_RTP = 32887;
        const int ID_DISCONNECT_RTP = 32888;
        const int ID_STARTTEST = 32872;
        const int ID_STOPTEST = 32873;
        const int ID_TEST_LOG = 32778;

        public static void Disconnect()
        {
            winAPI.PostWM_COMMAND(winAPI.GetWindowHandle("AdaptCAS [", false), ID_DISCONNECT_RTP, 0);
        }

        public static void Connect()
        {
            winAPI.PostWM_COMMAND(winAPI.GetWindowHandle("AdaptCAS [", false), ID_CONNECT_RTP, 0);
        }

        public static void StartProcessing()
        {
            winAPI.PostWM_COMMAND(winAPI.GetWindowHandle("AdaptCAS [", false), ID_STARTTEST, 0);
        }

        public static void StopProcessing()
        {
            winAPI.PostWM_COMMAND(winAPI.GetWindowHandle("AdaptCAS [", false), ID_STOPTEST, 0);
        }
    }
}
