/*
 * Wraps one connected TCP socket for block exchange, where the end of a received block is detected
 * by a pause between bytes. WaitAnswer waits for the first bytes. ReceiveData then reads until the
 * count is reached or the pause elapses. SendData writes every byte under a send timeout, and
 * ClearRxBuffer discards pending input. Any socket error or peer close clears mv_ChannelReady for
 * good, so later calls transfer nothing. WorkEnable lets another thread cut a wait short, and
 * CloseChannelAndDispose detaches the socket atomically before shutting it down.
 */
using System;
using System.Net.Sockets;
using System.Threading;

namespace GALDELIX.DataIO
{
    /// <summary>
    /// Обмен данными через подключённый TCP-сокет (канал связи с прибором и соединение клиента шлюза)
    /// </summary>
    internal class VK_TcpSocket_Common
    {
        /// <summary>
        /// Пауза между байтами, после которой приём блока считается законченным (LAN / Internet)
        /// </summary>
        const int C_ByteGap_LAN_MS = 50;
        const int C_ByteGap_Internet_MS = 250;

        /// <summary>
        /// Set to null only by CloseChannelAndDispose, which also makes ChannelReady false.
        /// </summary>
        private Socket m_Socket;
        private readonly int m_ByteGapMS;
        /// <summary>
        /// Volatile because other threads read and clear it. Only the constructor sets it, so once
        /// cleared it stays false.
        /// </summary>
        private volatile bool mv_ChannelReady;

        /// <summary>
        /// Работа с соединением разрешена (сбрасывается при останове)
        /// </summary>
        public volatile bool WorkEnable;

        public VK_TcpSocket_Common(Socket _ConnectedSocket, bool _WorkEnable, bool _IsLan)
        {
            m_Socket = _ConnectedSocket;
            // Disables Nagle's algorithm, so short requests go out at once instead of waiting to
            // be merged with later data.
            m_Socket.NoDelay = true;
            WorkEnable = _WorkEnable;
            m_ByteGapMS = _IsLan ? C_ByteGap_LAN_MS : C_ByteGap_Internet_MS;
            mv_ChannelReady = m_Socket.Connected;
        }

        public bool ChannelReady
        {
            get { return mv_ChannelReady && m_Socket != null; }
        }

        /// <summary>
        /// Ждать поступления данных
        /// </summary>
        /// <param name="useOnlyThisTime">true - ждать только timeoutMS, false - добавить паузу между байтами</param>
        /// <returns>Кол-во принятых байт, доступных для чтения (0 - таймаут)</returns>
        public int WaitAnswer(bool useOnlyThisTime, int timeoutMS, out string errorStr)
        {
            errorStr = null;
            int available = 0;
            // For timeoutMS 1000 on LAN, the deadline is now + 1050 ms, or now + 1000 ms when
            // useOnlyThisTime is true.
            long deadline = Environment.TickCount + timeoutMS + (useOnlyThisTime ? 0 : m_ByteGapMS);
            try
            {
                // Ends early, returning 0, when the channel is lost or WorkEnable is cleared from
                // another thread.
                while (ChannelReady && WorkEnable)
                {
                    available = m_Socket.Available;
                    if (available > 0)
                    {
                        break;
                    }
                    int left = (int)(deadline - Environment.TickCount);
                    if (left <= 0)
                    {
                        break;
                    }
                    // Сокет читаем без данных - соединение закрыто другой стороной
                    if (m_Socket.Poll(Math.Min(left, 100) * 1000, SelectMode.SelectRead) && m_Socket.Available == 0)
                    {
                        mv_ChannelReady = false;
                        errorStr = "Соединение закрыто удалённой стороной";
                    }
                }
            }
            catch (Exception ex)
            {
                mv_ChannelReady = false;
                errorStr = ex.Message;
            }
            // A return of 0 with a null errorStr means timeout or stop. A return of 0 with text
            // means the channel failed.
            return available;
        }

        /// <summary>
        /// Принять до count байт; приём заканчивается раньше, если данных нет дольше паузы между байтами + additionalTimeoutMS
        /// </summary>
        public int ReceiveData(byte[] buf, int offset, int count, int additionalTimeoutMS, out string errorStr)
        {
            errorStr = null;
            int received = 0;
            try
            {
                while (received < count && ChannelReady)
                {
                    // Waits only when nothing is buffered. On LAN with additionalTimeoutMS 200, a
                    // silence of 250 ms ends the block.
                    if (m_Socket.Available == 0)
                    {
                        if (!m_Socket.Poll((m_ByteGapMS + additionalTimeoutMS) * 1000, SelectMode.SelectRead))
                        {
                            // Gap elapsed: the bytes received so far are returned as the whole
                            // block, possibly fewer than count.
                            break;
                        }
                    }
                    int n = m_Socket.Receive(buf, offset + received, count - received, SocketFlags.None);
                    // After a successful Poll, a Receive of 0 bytes means the peer closed its
                    // side.
                    if (n == 0)
                    {
                        mv_ChannelReady = false;
                        errorStr = "Соединение закрыто удалённой стороной";
                        break;
                    }
                    received += n;
                }
            }
            catch (Exception ex)
            {
                mv_ChannelReady = false;
                errorStr = ex.Message;
            }
            return received;
        }

        /// <returns>Кол-во переданных байт</returns>
        public int SendData(byte[] buf, int offset, int count, int additionalTimeoutMS, out string errorStr)
        {
            errorStr = null;
            int sent = 0;
            try
            {
                // SendTimeout is in milliseconds. For example, additionalTimeoutMS 500 gives 1500
                // ms per Send call.
                m_Socket.SendTimeout = 1000 + additionalTimeoutMS;
                while (sent < count && ChannelReady)
                {
                    // Send may take only part of the buffer, so the loop continues from the new
                    // offset.
                    sent += m_Socket.Send(buf, offset + sent, count - sent, SocketFlags.None);
                }
            }
            catch (Exception ex)
            {
                mv_ChannelReady = false;
                errorStr = ex.Message;
            }
            return sent;
        }

        public void ClearRxBuffer(out string errorStr)
        {
            errorStr = null;
            try
            {
                byte[] tmp = new byte[1024];
                while (ChannelReady && m_Socket.Available > 0)
                {
                    // Reads at most 1024 bytes per call and discards them until nothing is
                    // pending.
                    m_Socket.Receive(tmp, 0, Math.Min(tmp.Length, m_Socket.Available), SocketFlags.None);
                }
            }
            catch (Exception ex)
            {
                mv_ChannelReady = false;
                errorStr = ex.Message;
            }
        }

        /// <returns>null или текст ошибки</returns>
        public string CloseChannelAndDispose()
        {
            string errorStr = null;
            WorkEnable = false;
            mv_ChannelReady = false;
            // Exchange ensures that only one of several concurrent callers gets the socket to
            // close. The others see null and return null.
            Socket sock = Interlocked.Exchange(ref m_Socket, null);
            if (sock != null)
            {
                try
                {
                    // An error from Shutdown is returned as text, but Close still runs below.
                    if (sock.Connected)
                    {
                        sock.Shutdown(SocketShutdown.Both);
                    }
                }
                catch (Exception ex)
                {
                    errorStr = ex.Message;
                }
                sock.Close();
            }
            return errorStr;
        }
    }
}
