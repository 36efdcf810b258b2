namespace TorveVia.ADXProject.ProjXfer 
{
	//  cVCNADXEventSocket (確認応答)
	internal partial class cVCNADXEventSocket
	{
		// 確認応答を送る: the event acknowledgement goes back as an ack header {Success, no parameter};
		// the reception then waits for the next event header.
		private void SendAck()
		{
			m_rtSocket.SendDataInt((int)mVCNADXDaemonCmdDef.enum_DaemonEventAck.DaemonEventAck_Success);
			m_rtSocket.SendDataInt(0);
			m_eEventReception = eEventReceptionStatus.EventReception_Waiting;
		}
	}
}
