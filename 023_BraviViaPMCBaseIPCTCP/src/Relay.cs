/*
 * Runs a loopback TCP server on the shared port that copies every chunk of bytes read from a
 * connected client to all connected clients, the sender included. A listener thread accepts
 * connections and gives each a Client with its own reading thread. Reads come back through a
 * delegate to SendToAllClients, which writes to each client under a lock on the client list.
 * Closed connections are queued by OnConnectionClosed and removed only at the end of the next
 * broadcast. Bytes are forwarded unparsed, so message boundaries are not kept.
 */
using System;
using System.Collections;
using System.Threading;
using System.Net;
using System.Net.Sockets;
using BraviVia.QUASL;

namespace BraviVia.PMC.Base.IPC.TCP
{
    public class Relay : IIPCMessageRelay
    {
        /// <summary>
        /// Lets each Client pass its received bytes to the owning relay without holding a reference
        /// to it.
        /// </summary>
        internal delegate void SendToAllClientsMethod(byte[] data, int length);

        private bool _stopping = false;
        private Thread _relayThread;
        private TcpListener _listener;
        private ArrayList _clients;
        private EventHandler _handleConnectionClosed;
        /// <summary>
        /// True while a broadcast walks the client list; RemoveDisconnectedClients does nothing
        /// while it is set.
        /// </summary>
        private bool _delayCloseConnectionProcessing = false;
        private ArrayList _disconnectedClients;

        public Relay()
        {
            _handleConnectionClosed = new EventHandler(OnConnectionClosed);
            _clients = new ArrayList();
            _disconnectedClients = new ArrayList();
        }

        public void Start()
        {
            PTrace.D2(PTraceConfig.DefaultTraceModule, "relay started");
            _stopping = false;
            _relayThread = new System.Threading.Thread(new ThreadStart(Worker));
            _relayThread.Name = "IPCMessageQueueTCP.Relay";
            _relayThread.Start();
        }

        public void Stop()
        {
            // A second call, such as the one Worker makes after the accept loop ends, returns at
            // once.
            if (_stopping) return;
            PTrace.D2(PTraceConfig.DefaultTraceModule, "relay stopping");
            _stopping = true;
            
            foreach (Client client in _clients)
            {
                client.Stop();
            }
            _clients.Clear();
            if (_listener != null) 
            {
                // Stopping the listener makes the blocking AcceptTcpClient in Worker throw, which
                // ends that thread.
                _listener.Stop();
                _listener = null;
            }
            PTrace.D2(PTraceConfig.DefaultTraceModule, "relay stopped");
       }

        /// <summary>
        /// True from the moment Worker creates the listener until Worker exits, including the short
        /// span before it is started.
        /// </summary>
        public bool IsRunning { get { return _listener != null; } }

        private void Worker()
        {
            try
            {
                System.Net.IPAddress ipa = System.Net.IPAddress.Parse("127.0.0.1");
                _listener = new TcpListener(ipa, IPCMessageConnectorTCPConstants.Port);
                if (_listener == null) return;
                try
                {
                    _listener.Start();
                    PTrace.D2(PTraceConfig.DefaultTraceModule, "listening for clients to connect");
                    while (!_stopping)
                    {
                        // Blocks until a connection arrives, so _stopping is checked only between
                        // connections.
                        TcpClient tcpClient = _listener.AcceptTcpClient();
                        if (tcpClient != null)
                        {
                            Client client = new Client(new SendToAllClientsMethod(SendToAllClients), tcpClient);
                            client.ConnectionClosed += _handleConnectionClosed;
                            lock (_clients)
                            {
                                _clients.Add(client);
                            }
                            client.Start();
                        }
                    }
                }
                catch {} // we were probably killed by a stop
                Stop();
            }
            finally
            {
                _listener = null;
            }
        }

        private void SendToAllClients(byte[] data, int length)
        {
            lock (_clients)
            {
                // A send failure to one client is ignored and the broadcast goes on to the rest.
                _delayCloseConnectionProcessing = true;
                foreach(Client client in _clients)
                {
                    try 
                    {
                        client.Send(data, length);
                    }
                    catch {}
                }
                _delayCloseConnectionProcessing = false;
                RemoveDisconnectedClients();
            }
        }

        private void OnConnectionClosed(object sender, EventArgs args)
        {
            lock (_clients)
            {
                // Only records the sender; removal happens in RemoveDisconnectedClients at the end
                // of the next broadcast.
                _disconnectedClients.Add(sender);
            }
        }

        private void RemoveDisconnectedClients()
        {
            if (_delayCloseConnectionProcessing) return;
            foreach(Client client in _disconnectedClients)
            {
                _clients.Remove(client);
                // Joins the client's reader thread, which has already left its loop after raising
                // ConnectionClosed.
                client.Stop();
            }
            _disconnectedClients.Clear();
        }

        internal class Client
        {
            private bool _stopping = false;
            private SendToAllClientsMethod _sendAllMethod;
            private TcpClient _tcpClient;
            private Thread _receiveThread;
            public event EventHandler ConnectionClosed;

            public Client(SendToAllClientsMethod sendAllMethod, TcpClient tcpclient)
            {
                _sendAllMethod = sendAllMethod;
                _tcpClient = tcpclient;
            }

            public void Send(byte[] data, int length)
            {
                _tcpClient.GetStream().Write(data, 0, length);
            }

            public void Stop()
            {
                _stopping = true;
                // Start must have run first, since it creates the thread joined here; the join
                // returns once the loop checks the flag after a sleep or read.
                _receiveThread.Join();
            }

            public void Start()
            {
                _stopping = false;
                 _receiveThread = new System.Threading.Thread(new ThreadStart(Worker));
               _receiveThread.Name = "IPCMessageConnectorTCPRelay.ReceiveClient";
               _receiveThread.Start();
            }

            private void Worker()
            {
                byte[] stringbytes = new byte[1024];
                while (!_stopping)
                {
                    try
                    {
                        // A zero-timeout Poll also reports readable when the peer has closed, so
                        // the following Read returns 0 and the close is detected.
                        if (_tcpClient.GetStream().DataAvailable || _tcpClient.Client.Poll(0, SelectMode.SelectRead))
                        {
                            int numBytesRead = _tcpClient.GetStream().Read(stringbytes, 0, 1024);
                            if (numBytesRead > 0) 
                            {
                                // The 1024-byte buffer is passed on directly; SendToAllClients
                                // writes it out before this thread reads into it again.
                                _sendAllMethod(stringbytes, numBytesRead);
                            }
                            else
                            {
                                if (ConnectionClosed != null)
                                {
                                    ConnectionClosed(this, EventArgs.Empty);
                                }
                                break;
                            }
                        }
                        else
                        {
                            System.Threading.Thread.Sleep(100);
                        }
                    }
                    catch (Exception e)
                    {
                        PTrace.DERR(PTraceConfig.DefaultTraceModule, e.Message);
                        // Any stream or socket error is treated as a closed connection and ends
                        // the thread.
                        if (ConnectionClosed != null)
                        {
                            ConnectionClosed(this, EventArgs.Empty);
                        }
                        break;
                    }

                }
            }

        }
    }
}
