/*
 * Runs a TCP server that listens on several endpoints and gives each accepted connection to a
 * subclass on its own background thread. StartTcpServer opens one listening socket and one listen
 * thread per endpoint. Each listen thread accepts clients, wraps them in VK_TcpSocket_Common and
 * starts a connection thread that calls WorkWithConnectionImpl, then closes and drops the
 * connection. All threads share the volatile mv_ListenEnable flag and three locked lists. Stopping
 * takes two steps: BeginStop_TcpServer clears the flags, and CheckStopped_TcpServer later reports
 * when every tracked thread has ended.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GALDELIX.DataIO
{
    /// <summary>
    /// TCP-сервер: принимает подключения на заданных конечных точках и обслуживает каждое в своём потоке
    /// </summary>
    internal abstract class VK_TcpSocket_BaseServer
    {
        /// <summary>
        /// Приём подключений и работа с ними разрешены
        /// </summary>
        protected volatile bool mv_ListenEnable;

        /// <summary>
        /// Each listen thread closes its own socket itself, so this list only serves
        /// GetListenEndPoints.
        /// </summary>
        private readonly List<Socket> m_ListenSockets = new List<Socket>();
        /// <summary>
        /// Every started thread is kept here for CheckStopped_TcpServer. Finished threads are
        /// pruned on each new start.
        /// </summary>
        private readonly List<Thread> m_Threads = new List<Thread>();
        /// <summary>
        /// Kept so BeginStop_TcpServer can clear each connection's WorkEnable. Each connection
        /// thread removes its own entry.
        /// </summary>
        private readonly List<VK_TcpSocket_Common> m_Connections = new List<VK_TcpSocket_Common>();

        /// <summary>
        /// Работа с одним подключением (вызывается в отдельном потоке)
        /// </summary>
        protected abstract void WorkWithConnectionImpl(VK_TcpSocket_Common ioVKSocket);

        /// <summary>
        /// Запустить сервер
        /// </summary>
        /// <returns>null или текст ошибки</returns>
        public string StartTcpServer(IPEndPoint[] endPoints)
        {
            string errorStr = null;
            // A restart is refused while any thread from the previous run is alive. On an empty
            // list TrueForAll gives true, so the first start passes.
            if (!CheckStopped_TcpServer())
            {
                return "Сервер уже запущен";
            }
            // Must be set before the listen threads start, because each one loops only while this
            // flag is true.
            mv_ListenEnable = true;
            foreach (IPEndPoint ep in endPoints)
            {
                // A failing endpoint does not stop the others. Errors are joined with "; ", so two
                // failures give "ep1: msg; ep2: msg" while the remaining endpoints still listen.
                try
                {
                    Socket listenSock = new Socket(ep.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                    listenSock.Bind(ep);
                    // Up to 10 pending connections may queue before Accept takes them.
                    listenSock.Listen(10);
                    lock (m_ListenSockets)
                    {
                        m_ListenSockets.Add(listenSock);
                    }
                    StartThread(() => ListenImpl(listenSock), "TCP server " + ep);
                }
                catch (Exception ex)
                {
                    errorStr = (errorStr == null ? "" : errorStr + "; ") + ep + ": " + ex.Message;
                }
            }
            return errorStr;
        }

        private void StartThread(ThreadStart impl, string name)
        {
            Thread thr = new Thread(impl);
            thr.IsBackground = true;
            thr.Name = name;
            lock (m_Threads)
            {
                // Unstarted threads also report IsAlive false. They are kept so that a thread
                // added by a concurrent call, but not yet started, is not dropped.
                m_Threads.RemoveAll(t => !t.IsAlive && t.ThreadState != ThreadState.Unstarted);
                m_Threads.Add(thr);
            }
            thr.Start();
        }

        private void ListenImpl(Socket listenSock)
        {
            while (mv_ListenEnable)
            {
                try
                {
                    // The wait is 100000 µs (100 ms), so a cleared mv_ListenEnable is noticed
                    // within about that time instead of blocking in Accept.
                    if (!listenSock.Poll(100000, SelectMode.SelectRead))
                    {
                        continue;
                    }
                    Socket clientSock = listenSock.Accept();
                    VK_TcpSocket_Common conn = new VK_TcpSocket_Common(clientSock, true, true);
                    lock (m_Connections)
                    {
                        m_Connections.Add(conn);
                    }
                    StartThread(() => ConnectionThreadImpl(conn), "TCP connection " + clientSock.RemoteEndPoint);
                }
                catch (Exception ex)
                {
                    // Any error, including one raised by a closed listening socket, ends this
                    // listener after logging.
                    EventLogger.AddLog(EventLogger.EventTypeEnum.Error, "VK_TcpSocket_BaseServer", ex.Message);
                    break;
                }
            }
            listenSock.Close();
        }

        private void ConnectionThreadImpl(VK_TcpSocket_Common conn)
        {
            try
            {
                WorkWithConnectionImpl(conn);
            }
            catch (Exception ex)
            {
                EventLogger.AddLog(EventLogger.EventTypeEnum.Error, "VK_TcpSocket_BaseServer", ex.Message);
            }
            // Runs whether WorkWithConnectionImpl returns or throws, so the client socket is
            // closed in both cases.
            conn.CloseChannelAndDispose();
            lock (m_Connections)
            {
                m_Connections.Remove(conn);
            }
        }

        /// <summary>
        /// Начать останов сервера: прекратить приём подключений и закрыть открытые
        /// </summary>
        public void BeginStop_TcpServer()
        {
            mv_ListenEnable = false;
            lock (m_ListenSockets)
            {
                // This only makes GetListenEndPoints return an empty list. Each listen thread
                // closes its socket once its next Poll ends and it sees the flag cleared.
                m_ListenSockets.Clear();
            }
            lock (m_Connections)
            {
                foreach (VK_TcpSocket_Common conn in m_Connections)
                {
                    // This cuts short the WaitAnswer loops of these connections. The connection
                    // threads end only when WorkWithConnectionImpl returns.
                    conn.WorkEnable = false;
                }
            }
        }

        /// <summary>
        /// Все потоки сервера завершились
        /// </summary>
        public bool CheckStopped_TcpServer()
        {
            lock (m_Threads)
            {
                // True once every listen and connection thread has finished, and also when no
                // thread was ever started.
                return m_Threads.TrueForAll(t => !t.IsAlive);
            }
        }

        /// <summary>
        /// Конечные точки, на которых сервер принимает подключения (пусто, если не запущен)
        /// </summary>
        public List<IPEndPoint> GetListenEndPoints()
        {
            List<IPEndPoint> result = new List<IPEndPoint>();
            lock (m_ListenSockets)
            {
                // Returns nothing after stop, even if the list was not yet cleared.
                if (mv_ListenEnable)
                {
                    foreach (Socket s in m_ListenSockets)
                    {
                        result.Add((IPEndPoint)s.LocalEndPoint);
                    }
                }
            }
            return result;
        }
    }
}
