/*
 * Event data that carries the number of queued, unread bytes, reported each time new socket data
 * arrives.
 */
using System;

namespace TorveVia.ADXProject.ProjXfer
{
  internal class ReceivedDataEventArgs : EventArgs
  {
    private int m_bytesTotal;

    public ReceivedDataEventArgs(int bytesTotal) => m_bytesTotal = bytesTotal;

    public int BytesTotal => m_bytesTotal;
  }
}
