/*
 * Event data that carries the SocketError code the socket client reports through its error event.
 */
using System;
using System.Net.Sockets;

namespace TorveVia.ADXProject.ProjXfer
{
  internal class ErrorEventArgs : EventArgs
  {
    private SocketError m_socketError;

    public ErrorEventArgs(SocketError err) => m_socketError = err;

    public SocketError SocketError => m_socketError;
  }
}
