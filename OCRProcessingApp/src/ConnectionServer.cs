/*
 * Serves one client at a time over a named pipe and exchanges messages framed as a 4-byte length
 * followed by that many UTF-8 bytes. CreateConnectionServer must run first; WaitForConnection,
 * ReceiveMessage, SendMessage and Disconnect throw InvalidOperationException while no pipe exists.
 * All methods share the single pipe field, which can serve a new client after Disconnect. Dispose
 * disconnects a connected pipe and drops it, and the finalizer calls Dispose.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
namespace OCRProcessingApp
{
    public class ConnectionServer : IDisposable
    {
        private NamedPipeServerStream _ServerPipe;
        /// <summary>
        /// Clients must open a pipe with this name to reach the server.
        /// </summary>
        private string _ServerName = "COTOCRProcessApp";

        /// <summary>
        /// Milliseconds WaitForConnection waits for a client before its wait is cancelled.
        /// </summary>
        private int _TimeOutTime = 5000;

        public ConnectionServer()
        {
        }

        ~ConnectionServer()
        {
            this.Dispose();
        }

        public void Dispose()
        {
            if (_ServerPipe != null)
            {
                if (_ServerPipe.IsConnected)
                {
                    try
                    {
                        _ServerPipe.Disconnect();
                    }
                    catch (Exception)
                    {
                    }
                }
                _ServerPipe.Dispose();
                _ServerPipe = null;
            }
        }

        public void CreateConnectionServer()
        {
            try
            {
                if (_ServerPipe == null)
                {
                    // Only one server instance may use this name at a time. The Asynchronous
                    // option lets the token in WaitForConnection cancel the wait.
                    _ServerPipe = new NamedPipeServerStream(_ServerName, PipeDirection.InOut, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        public async Task WaitForConnection()
        {
            try
            {
                if (_ServerPipe == null)
                {
                    throw new InvalidOperationException();
                }
                // With a client already connected this returns at once without waiting.
                if (!_ServerPipe.IsConnected)
                {
                    using (CancellationTokenSource tokenSource = new CancellationTokenSource(_TimeOutTime))
                    {
                        // If no client arrives within five seconds, the token cancels the wait and
                        // the cancellation reaches the caller as an exception.
                        await _ServerPipe.WaitForConnectionAsync(tokenSource.Token);
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        public string ReceiveMessage()
        {
            string RetMessage = "";
            try
            {
                if (_ServerPipe == null)
                {
                    throw new InvalidOperationException();
                }
                // leaveOpen is true, so disposing the reader leaves the pipe open for the reply.
                using (BinaryReader br = new BinaryReader(_ServerPipe, Encoding.UTF8, true))
                {
                    int len = br.ReadInt32();
                    // The length prefix is signed, so a negative value is rejected as corrupt.
                    if (len < 0)
                    {
                        throw new InvalidDataException();
                    }
                    byte[] data = ReadPayload(br, len);
                    RetMessage = System.Text.Encoding.UTF8.GetString(data);
                }
            }
            catch (Exception)
            {
                throw;
            }
            return RetMessage;
        }

        /// <summary>
        /// Reads in chunks of up to 4096 bytes: a length of 10000 takes reads of 4096, 4096 and
        /// 1808. If the stream ends first, Read returns 0 and the bytes gathered so far are
        /// returned, which can be fewer than len.
        /// </summary>
        private static byte[] ReadPayload(BinaryReader br, int len)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                byte[] buffer = new byte[4096];
                int remaining = len;
                while (remaining > 0)
                {
                    int read = br.Read(buffer, 0, Math.Min(buffer.Length, remaining));
                    if (read == 0)
                    {
                        break;
                    }
                    ms.Write(buffer, 0, read);
                    remaining -= read;
                }
                return ms.ToArray();
            }
        }

        public void SendMessage(string Response)
        {
            try
            {
                if (_ServerPipe == null)
                {
                    throw new InvalidOperationException();
                }
                using (BinaryReader br = new BinaryReader(_ServerPipe, Encoding.UTF8, true))
                {
                    using (BinaryWriter bw = new BinaryWriter(_ServerPipe, Encoding.UTF8, true))
                    {
                        byte[] bin = System.Text.Encoding.UTF8.GetBytes(Response);
                        byte[] send = new byte[bin.Length + 4];
                        // The prefix is the int's in-memory bytes: on a little-endian machine a
                        // 3-byte reply "abc" goes out as 03 00 00 00 61 62 63, which matches what
                        // ReadInt32 on the other side expects.
                        Buffer.BlockCopy(new int[] { bin.Length }, 0, send, 0, 4);
                        Buffer.BlockCopy(bin, 0, send, 4, bin.Length);
                        bw.Write(send);                        
                        // Blocks until the client has read the whole reply, so a Disconnect right
                        // after does not drop unread bytes. Mono has no drain; there the reply is
                        // already in the pipe when Write returns.
                        if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                        {
                            _ServerPipe.WaitForPipeDrain();
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Ends the current client's session so that WaitForConnection can accept the next one on
        /// the same pipe.
        /// </summary>
        public void Disconnect()
        {
            try
            {
                if (_ServerPipe == null)
                {
                    throw new InvalidOperationException();
                }
                _ServerPipe.Disconnect();
            }
            catch (Exception)
            {
                throw;
            }
        }
    }

}
