/*
 * Wraps one TCP socket. PostInitialize stores the host and port, and Connect resolves the address,
 * connects synchronously, raises SocketConnect and starts an asynchronous receive loop. Each
 * completed receive appends its bytes to an in-memory queue, updates BytesReceived, posts the next
 * receive and then raises DataArrival. Callers drain the queue four bytes at a time with GetData.
 * Sends of an int or an encoded string, receive completion and Close all lock the same object.
 * Socket exceptions are reported through the SocketError event instead of being rethrown, and the
 * send methods return -1 when they fail.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using Microsoft.VisualBasic.CompilerServices;

namespace TorveVia.ADXProject.ProjXfer
{
  internal class cVCNADXAsyncSockClient
  {
    public delegate void ErrorEventHandler(object sender, ErrorEventArgs e);

    public delegate void ReceivedDataEventHandler(object sender, ReceivedDataEventArgs e);

    private Encoding m_encoding;
    private IPEndPoint m_localEndPoint;
    private IPEndPoint m_remoteEndPoint;
    /// <summary>
    /// If the receive queue grows past this length, MessageSize is reported and no further receive
    /// is posted.
    /// </summary>
    private int m_maxReceiveLength;
    /// <summary>
    /// Holds bytes received but not yet read. It is null before StartReceive and after Close, and
    /// StartReceive treats a non-null queue as a receive loop that is already running.
    /// </summary>
    private MemoryStream m_receivedBytes;
    /// <summary>
    /// Lock shared by Close, both send methods and the receive callback, so that teardown, sends
    /// and EndReceive or a new BeginReceive never overlap.
    /// </summary>
    private readonly object syncSocket;
    public Socket m_socket;
    public byte[] m_receiveBuffer;
    public MemoryStream m_receivedData;

    // Declare the events.
    public event EventHandler SocketConnect;
    public event EventHandler SocketClose;
    public event ReceivedDataEventHandler DataArrival;
    public event EventHandler SendComplete;
    public event ErrorEventHandler SocketError;


    protected virtual void OnConnected(EventArgs e)
    {
      // The handler is copied into a local first, so an unsubscribe between the null check and the
      // call cannot leave a null delegate to invoke.
      var socketConnectHandler = SocketConnect;
      if (socketConnectHandler != null)
        socketConnectHandler(this, e);
    }

    protected virtual void OnDisconnected(EventArgs e)
    {
      var socketCloseHandler = SocketClose;
      if (socketCloseHandler != null)
        socketCloseHandler(this, e);
    }

    protected virtual void OnReceivedData(ReceivedDataEventArgs e)
    {
      ReceivedDataEventHandler dataEventHandler = DataArrival;
      dataEventHandler?.Invoke(this, e);
    }

    protected virtual void OnSendComplete(EventArgs e) => SendComplete?.Invoke(this, e);

    protected virtual void OnSocketError(ErrorEventArgs e)
    {
      ErrorEventHandler errorEventHandler = SocketError;
      errorEventHandler?.Invoke(this, e);
    }

    public cVCNADXAsyncSockClient()
    {
      syncSocket = RuntimeHelpers.GetObjectValue(new object());
      m_ipAddress = "";
      try
      {
        Encoding = Encoding.UTF8;
        // With int.MaxValue, the size check in ReceiveDataCallback can only fire once the queue is
        // larger than about 2 GB.
        MaxReceiveLength = int.MaxValue;
      }
      catch (SocketException ex)
      {
        ProjectData.SetProjectError(ex);
        var socketException = ex;
        OnSocketError(new ErrorEventArgs(socketException.SocketErrorCode));
        ProjectData.ClearProjectError();
      }
    }

    protected Encoding Encoding
    {
      get => m_encoding;

      set => m_encoding = value;
    }

    protected Socket Client => m_socket;

    public IPEndPoint LocalEndPoint => m_localEndPoint;

    public IPEndPoint RemoteEndPoint => m_remoteEndPoint;

    /// <summary>
    /// Tests only whether a socket object is held. A socket whose peer has gone away still reads as
    /// not closed until Close clears the reference.
    /// </summary>
    public bool IsClosed => m_socket == null;

    protected int MaxReceiveLength
    {
      get => m_maxReceiveLength;
      set => m_maxReceiveLength = value;
    }

    protected MemoryStream ReceivedBytes => m_receivedBytes;

    /// <summary>
    /// A timeout of -1 makes Poll wait with no time limit until the socket meets the condition for
    /// the given mode, so this indexer can block the caller.
    /// </summary>
    [IndexerName("Poll")]
    public bool this[SelectMode mode] => m_socket.Poll(-1, mode);

    /// <summary>Number of bytes available for reading.</summary>
    /// <remarks>Attention: it is very important to check this property (and call <see cref="GetData" /> if there is something) in the <see cref="DataArrival" /> event! Otherwise you will block the receiving thread!</remarks>
    public int BytesReceived => m_bytesReceived;

    /// <summary>
    /// Connect reads these values, so this call has to come first.
    /// </summary>
    public void PostInitialize(string ipAddress, int portNum)
    {
      m_ipAddress = ipAddress;
      m_portNum = portNum;
    }

    public void Connect()
    {
      // Each call creates a fresh IPv4 TCP socket and stores it in m_socket, replacing whatever
      // reference was held before.
      m_socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
      if (IsClosed)
        OnSocketError(new ErrorEventArgs(System.Net.Sockets.SocketError.Shutdown));
      else if (m_socket.Connected)
      {
        OnSocketError(new ErrorEventArgs(System.Net.Sockets.SocketError.IsConnected));
      }
      else
      {
        try
        {
          IPAddress ipAddress = null;
          // A literal address string is used as parsed. Any other string goes through a DNS
          // lookup, and the first address returned is used.
          if (!IPAddress.TryParse(m_ipAddress, out ipAddress))
            ipAddress = Dns.GetHostEntry(m_ipAddress).AddressList[0];
          m_socket.Connect(new IPEndPoint(ipAddress, m_portNum));
          // Later synchronous Send calls that cannot finish within 500 ms throw a SocketException,
          // which the send methods turn into an error event and a -1 return.
          m_socket.SendTimeout = 500;
        }
        catch (SocketException ex)
        {
          ProjectData.SetProjectError(ex);
          var socketException = ex;
          OnSocketError(new ErrorEventArgs(socketException.SocketErrorCode));
          ProjectData.ClearProjectError();
          // Returning here means no SocketConnect event and no receive loop for a connection that
          // never opened.
          return;
        }
        try
        {
          // The endpoints are recorded only after a successful connect, so after a failed attempt
          // they keep their earlier values.
          m_localEndPoint = (IPEndPoint) m_socket.LocalEndPoint;
          m_remoteEndPoint = (IPEndPoint) m_socket.RemoteEndPoint;
          // SocketConnect fires before the receive loop starts, so its handlers run before any
          // DataArrival for this connection.
          OnConnected(new EventArgs());
          StartReceive();
        }
        catch (SocketException ex)
        {
          ProjectData.SetProjectError(ex);
          var socketException = ex;
          Debug.Assert(false, socketException.Message);
          m_socket.Close();
          OnSocketError(new ErrorEventArgs(socketException.SocketErrorCode));
          ProjectData.ClearProjectError();
        }
      }
    }

    /// <summary>Closes the connection.</summary>
    public void Close()
    {
      try
      {
        // Holding the lock keeps a running receive callback from calling EndReceive or posting a
        // new receive while the socket is being torn down.
        object syncSocket = this.syncSocket;
        ObjectFlowControl.CheckForSyncLockOnValueType(syncSocket);
        bool lockTaken = false;
        try
        {
          Monitor.Enter(syncSocket, ref lockTaken);
          if (IsClosed)
            return;
          // Shutdown and Close run only for a connected socket, but the reference is cleared in
          // every case, and that is what IsClosed tests.
          if (m_socket.Connected)
          {
            m_socket.Shutdown(SocketShutdown.Both);
            m_socket.Close();
          }
          m_socket = null;
          // The queue is cleared as well, so that the StartReceive of a later Connect finds it
          // null instead of reporting InProgress.
          if (m_receivedBytes == null)
            return;
          m_receivedBytes.Close();
          m_receivedBytes = null;
        }
        finally
        {
          if (lockTaken)
            Monitor.Exit(syncSocket);
        }
      }
      catch (SocketException ex)
      {
        ProjectData.SetProjectError(ex);
        var socketException = ex;
        Debug.Assert(false, socketException.Message);
        OnSocketError(new ErrorEventArgs(socketException.SocketErrorCode));
        ProjectData.ClearProjectError();
      }
    }

    /// <summary>
    /// Sends the four bytes BitConverter produces in machine byte order. On a little-endian machine
    /// the value 1 goes out as 01 00 00 00. The method returns the byte count sent, or -1 on
    /// failure, and raises SendComplete only when the count is positive.
    /// </summary>
    public int SendDataInt(int value)
    {
      int num;
      if (IsClosed)
      {
        OnSocketError(new ErrorEventArgs(System.Net.Sockets.SocketError.Shutdown));
        num = -1;
      }
      else
      {
        int bytes;
        var buffer = BitConverter.GetBytes(value);
        try
        {
          object syncSocket = this.syncSocket;
          ObjectFlowControl.CheckForSyncLockOnValueType(syncSocket);
          bool lockTaken = false;
          try
          {
            Monitor.Enter(syncSocket, ref lockTaken);
            bytes = m_socket.Send(buffer);
          }
          finally
          {
            if (lockTaken)
              Monitor.Exit(syncSocket);
          }
          if (bytes > 0)
            OnSendComplete(new EventArgs());
          num = bytes;
        }
        catch (SocketException ex)
        {
          ProjectData.SetProjectError(ex);
          var socketException = ex;
          Debug.Assert(false, socketException.Message);
          OnSocketError(new ErrorEventArgs(socketException.SocketErrorCode));
          num = -1;
          ProjectData.ClearProjectError();
        }
      }
      return num;
    }

    /// <summary>
    /// Sends the string encoded with Encoding (UTF-8 by default), with no length prefix or
    /// terminator, so nothing on the wire marks where the string ends.
    /// </summary>
    public int SendDataString(string str)
    {
      int num;
      if (IsClosed)
      {
        OnSocketError(new ErrorEventArgs(System.Net.Sockets.SocketError.Shutdown));
        num = -1;
      }
      else
      {
        int bytes;
        var bytes1 = Encoding.GetBytes(str);
        try
        {
          object syncSocket = this.syncSocket;
          ObjectFlowControl.CheckForSyncLockOnValueType(syncSocket);
          bool lockTaken = false;
          try
          {
            Monitor.Enter(syncSocket, ref lockTaken);
            bytes = m_socket.Send(bytes1);
          }
          finally
          {
            if (lockTaken)
              Monitor.Exit(syncSocket);
          }
          if (bytes > 0)
            OnSendComplete(new EventArgs());
          num = bytes;
        }
        catch (SocketException ex)
        {
          ProjectData.SetProjectError(ex);
          var socketException = ex;
          Debug.Assert(false, socketException.Message);
          OnSocketError(new ErrorEventArgs(socketException.SocketErrorCode));
          num = -1;
          ProjectData.ClearProjectError();
        }
      }
      return num;
    }

    /// <summary>Reads out available data. Only read data out if there are at least 4 bytes available.</summary>
    /// <param name="oData">Data parameter that is filled.</param>
    /// <param name="type">Type of the data.</param>
    /// <remarks>Attention: Check the <see cref="BytesReceived" /> property for the number of bytes available! Don't use <see cref="DataArrival" /> event, otherwise you will block the receiving thread!</remarks>
    public void GetData(ref object oData, eGetDataType type)
    {
      byte[] buffer = null;
      var data = new byte[4];
      try
      {
        buffer = m_receivedBytes.ToArray();
        // Return the first four bytes as specified type
        int index = 0;
        do
        {
          data[index] = buffer[index];
          checked { ++index; }
        }
        while (index <= 3);
        // Remove those four bytes from the queue
        m_receivedBytes.Close();
        // The remaining bytes are copied into a new stream so that the next call again starts at
        // position zero of the queue.
        m_receivedBytes = new MemoryStream();
        if (checked(m_bytesReceived - 4) > 0)
          m_receivedBytes.Write(buffer, 4, checked(m_bytesReceived - 4));
        m_bytesReceived = checked((int)m_receivedBytes.Length);
        switch (type)
        {
          case eGetDataType.vbInteger:
            oData = BitConverter.ToInt32(data, 0);
            break;
          case eGetDataType.vbString:
            // Only these four bytes are decoded, so a longer string takes several calls to read.
            oData = Encoding.GetString(data);
            break;
          default:
            oData = null;
            break;
        }
      }
      catch (Exception ex)
      {
        ProjectData.SetProjectError(ex);
        var exception = ex;
        oData = null;
        Debug.Assert(false, exception.Message);
        ProjectData.ClearProjectError();
      }
    }

    private void StartReceive()
    {
      if (IsClosed)
      {
        OnSocketError(new ErrorEventArgs(System.Net.Sockets.SocketError.Shutdown));
      }
      else
      {
        // A queue that already exists means a receive loop is running for this client, so a second
        // one is refused with InProgress.
        if (m_receivedBytes != null)
          OnSocketError(new ErrorEventArgs(System.Net.Sockets.SocketError.InProgress));
        else
        {
          // This 1024-byte buffer is passed as the async state and is reused by every later
          // receive in this loop.
          var buffer = new byte[1024];
          m_receivedBytes = new MemoryStream();
          try
          {
            Socket socket = m_socket;
            // The lambda captures the socket the receive was started on, so the callback can tell
            // whether m_socket has since been cleared or replaced.
            var result = socket.BeginReceive(buffer, 0, buffer.Length, SocketFlags.None, ar => ReceiveDataCallback(ar, socket), buffer);
          }
          catch (SocketException ex)
          {
            ProjectData.SetProjectError(ex);
            var socketException = ex;
            Debug.Assert(false, socketException.Message);
            OnSocketError(new ErrorEventArgs(socketException.SocketErrorCode));
            ProjectData.ClearProjectError();
          }
        }
      }
    }

    /// <summary>
    /// Runs on a thread from the socket's asynchronous machinery, not on the thread that called
    /// Connect.
    /// </summary>
    private void ReceiveDataCallback(IAsyncResult asyncResult, Socket socket)
    {
      int receivedBytes = -1;
      try
      {
        object syncSocket = this.syncSocket;
        ObjectFlowControl.CheckForSyncLockOnValueType(syncSocket);
        bool lockTaken = false;
        try
        {
          Monitor.Enter(syncSocket, ref lockTaken);
          // Close may already have cleared the socket the receive was begun on under the same lock,
          // and a later Connect replaced it. In that case EndReceive is skipped, receivedBytes stays
          // -1, and the disconnect branch below returns at once, leaving the new connection alone.
          // BytesReceived reads -1 from here until the new length is stored below, so a reader
          // polling from another thread can see -1 while a receive is being processed.
          if (m_socket == socket)
          {
            m_bytesReceived = -1;
            receivedBytes = m_socket.EndReceive(asyncResult);
          }
        }
        finally
        {
          if (lockTaken)
            Monitor.Exit(syncSocket);
        }
      }
      catch (Exception ex)
      {
        ProjectData.SetProjectError(ex);
        var exception = ex;
        ProjectData.ClearProjectError();
      }
      // A positive count is data. Zero means the peer closed the connection gracefully, and it
      // takes the else branch together with the failure case.
      if (receivedBytes > 0)
      {
        byte[] buffer = null;
        try
        {
          buffer = (byte[])asyncResult.AsyncState;
          m_receivedBytes.Write(buffer, 0, receivedBytes);
          // Returning here posts no further receive, so nothing more is read on this connection.
          if (m_receivedBytes.Length > MaxReceiveLength)
          {
            OnSocketError(new ErrorEventArgs(System.Net.Sockets.SocketError.MessageSize));
            return;
          }
          m_bytesReceived = checked((int)m_receivedBytes.Length);
        }
        catch (SocketException ex)
        {
          ProjectData.SetProjectError(ex);
          var socketException = ex;
          Debug.Assert(false, socketException.Message);
          OnSocketError(new ErrorEventArgs(socketException.SocketErrorCode));
          ProjectData.ClearProjectError();
        }
        try
        {
          object syncSocket = this.syncSocket;
          ObjectFlowControl.CheckForSyncLockOnValueType(syncSocket);
          bool lockTaken = false;
          try
          {
            Monitor.Enter(syncSocket, ref lockTaken);
            // The next receive is posted before DataArrival is raised, so a slow handler does not
            // delay reading.
            var result = m_socket.BeginReceive(buffer, 0, buffer.Length, SocketFlags.None, ar => ReceiveDataCallback(ar, socket), buffer);
          }
          finally
          {
            if (lockTaken)
              Monitor.Exit(syncSocket);
          }
          // Reports the whole queue length after this chunk. For example, 6 unread bytes plus 8
          // new ones report 14.
          OnReceivedData(new ReceivedDataEventArgs(m_bytesReceived));
        }
        catch (SocketException ex)
        {
          ProjectData.SetProjectError(ex);
          var socketException = ex;
          Debug.Assert(false, socketException.Message);
          OnSocketError(new ErrorEventArgs(socketException.SocketErrorCode));
          ProjectData.ClearProjectError();
        }
      }
      else
      {
        // With no data, the callback stays silent if the socket was replaced or cleared by Close,
        // or is no longer connected. A null m_socket differs from the captured socket, so it never
        // reaches the Poll call.
        if (m_socket != socket || !m_socket.Connected)
          return;
        // A readable socket with zero bytes available means the peer has closed the connection,
        // and only that case raises SocketClose.
        if (!m_socket.Poll(1, SelectMode.SelectRead) || 0 < m_socket.Available)
          return;
        {
          // No further receive is posted and m_socket is kept, so the caller still has to call
          // Close to release the socket.
          OnDisconnected(new EventArgs());
        }
      }
    }

    private string m_ipAddress;
    private int m_portNum;
    private int m_bytesReceived;
  }
}
