/*
 * Holds one command channel and one event channel to the same host, and connects, disconnects and
 * reports them together. Connect stores the address and then opens the command socket before the
 * event socket, so if the command connect throws, the event side is not attempted. Connected is
 * true only while both sockets report connected.
 */
using System;
using System.Net;

namespace NordaTec.TcNgi.Components.Core
{
    public class ClientController
    {
        private IPAddress ipAddress;
        private CommandController commandController;
        private EventController  eventController;

        /// <summary>
        /// Defaults to calneNix; the shown code only stores and returns it.
        /// </summary>
        private ClientType type = ClientType.calneNix;

        /// <summary>
        /// constructor
        /// </summary>
        public ClientController()
        {
            this.ipAddress = new IPAddress(0);
            this.commandController = new CommandController();
            this.eventController = new EventController();
        }

        /// <summary>
        /// destructor
        /// </summary>
        ~ClientController()
        {
        }

        public enum ClientType
        {
            VCRADX,
            VCon,
            calneNix,
            XILAPI,
            Other,
        }

        public CommandController ComController
        {
            get { return this.commandController; }
        }

        public EventController EvtController
        {
            get { return this.eventController; }
        }

        /// <summary>
        /// connect internalSystem with ip-address.
        /// </summary>
        /// <param name="address"></param>
        public void Connect(IPAddress address)
        {
            this.ipAddress = address;
            this.commandController.Connect(address);
            this.eventController.Connect(address);
        }

        /// <summary>
        /// Disconnect connection between clients.
        /// </summary>
        public void DisConnect()
        {
            // ipAddress is left as it was, so IpAddress still returns the last address passed to
            // Connect.
            this.commandController.DisConnect();
            this.eventController.DisConnect();
        }

        public bool Connected
        {
            get { return this.commandController.Connected && this.eventController.Connected; }
        }


        public IPAddress IpAddress
        {
            get { return this.ipAddress; }
        }

        public ClientType Type
        {
            get { return this.type; }
            set { this.type = value; }
        }
    }
}
