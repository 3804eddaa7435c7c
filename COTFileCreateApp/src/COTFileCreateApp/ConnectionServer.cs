/*
 * Serves one client at a time on a named pipe and exchanges framed UTF-8 messages with it. Each
 * frame is a 4-byte length followed by that many bytes. The expected order is
 * CreateConnectionServer, then WaitForConnection, then ReceiveMessage and SendMessage, then
 * Disconnect so that the same pipe can wait for the next client. All methods share _ServerPipe,
 * and every one except CreateConnectionServer and Dispose throws InvalidOperationException when it
 * is null.
 */
using System;
using System.Text;
using System.IO;
using System.IO.Pipes;
using System.Threading.Tasks;
using System.Threading;

namespace COTFileCreateApp
{
    /// <summary>
    /// Named Pipe Server Operation
    /// </summary>
    public class ConnectionServer : IDisposable
    {
        private NamedPipeServerStream _ServerPipe;
        private string _ServerName = "COTFileCreateApp";
        /// <summary>
        /// The connection wait is cancelled after this many milliseconds (5000), and the awaiting
        /// caller then gets an OperationCanceledException.
        /// </summary>
        private int _TimeOutTime = 5000;

        public ConnectionServer()
        {
        }

        ~ConnectionServer()
        {
            Dispose();
        }

        public void Dispose()
        {
            // Setting the field to null makes a second call do nothing.
            if (_ServerPipe != null)
            {
                if (_ServerPipe.IsConnected == true)
                {
                    // Errors from Disconnect are ignored so that the pipe is still disposed.
                    try
                    {
                        _ServerPipe.Disconnect();
                    }
                    catch (Exception)
                    {
                        // do nothing.
                    }
                }
                _ServerPipe.Dispose();
                _ServerPipe = null;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="ServerName"></param>
        public void CreateConnectionServer(string ServerName)
        {
            try
            {
                // Later calls keep the existing pipe and ignore ServerName.
                if (_ServerPipe == null)
                {
                    // サーバー名を設定する
                    var serverName = _ServerName;
                    // An empty ServerName falls back to the default name "COTFileCreateApp".
                    if (ServerName.Length > 0)
                    {
                        serverName = ServerName;
                    }

                    // Only one server instance is allowed under this name. Asynchronous mode lets
                    // the timed wait be cancelled.
                    _ServerPipe = new NamedPipeServerStream(serverName, PipeDirection.InOut, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// MethodName：WaitForConnection()
        /// Description：クライアントからの接続要求を待機する。
        /// </summary>
        public async Task WaitForConnection()
        {
            try
            {
                // クライアントからの接続確認
                if (_ServerPipe == null)
                {
                    throw new InvalidOperationException();
                }

                // An already connected pipe returns at once without waiting.
                if (_ServerPipe.IsConnected == false)
                {

                    // タイムアウト時間設定の、キャンセルトークン（ソース）を生成
                    using (var tokenSource = new CancellationTokenSource(_TimeOutTime))
                    {
                        // 非同期で、接続要求を待機する。
                        await _ServerPipe.WaitForConnectionAsync(tokenSource.Token);
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

    /// <summary>
    /// MethodName：ReceiveMessage()
    /// Description：クライアントから取得した文字列を返す。
    /// </summary>
    public string ReceiveMessage()
        {
            var result = "";
            try
            {
                // クライアントからの接続確認
                if (_ServerPipe == null)
                {
                    throw new InvalidOperationException();
                }

                // leaveOpen is true, so disposing the reader leaves the pipe open for the reply.
                using (var reader = new BinaryReader(_ServerPipe, Encoding.UTF8, true))
                {
                    // ReadInt32 reads the length as little-endian, which matches the byte order
                    // that SendMessage writes on Windows.
                    var messageSize = reader.ReadInt32();
                    // If the stream ends early, ReadBytes returns fewer bytes than messageSize,
                    // and the shorter text is returned.
                    var buffer = reader.ReadBytes(messageSize);
                    result = Encoding.UTF8.GetString(buffer);
                }
            }
            catch (Exception)
            {
                throw;
            }
            return result;
        }

        /// <summary>
        /// MethodName：SendMessage()
        /// Description：クライアントに文字列を送信する。
        /// </summary>
        public void SendMessage(string Response)
        {
            try
            {
                // クライアントからの接続確認
                if (_ServerPipe == null)
                {
                    throw new InvalidOperationException();
                }

                using (var reader = new BinaryReader(_ServerPipe, Encoding.UTF8, true))
                {
                    using (var writer = new BinaryWriter(_ServerPipe, Encoding.UTF8, true))
                    {
                        // 送信する文字列を取得
                        var Content = Encoding.UTF8.GetBytes(Response);

                        // Total Leangth + Content の Buffer 作成
                        var BufferData = new byte[Content.Length + 4];
                        // The int is copied in machine byte order, so "abc" is sent as 03 00 00 00
                        // 61 62 63.
                        Buffer.BlockCopy(new int[] { Content.Length }, 0, BufferData, 0, 4);
                        Buffer.BlockCopy(Content, 0, BufferData, 4, Content.Length);

                        // 送信を行う
                        writer.Write(BufferData);
                        // pipeが読み切るまで待機。
                        // Mono has no drain; there the reply is already in the pipe when Write returns.
                        if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                        {
                            // A Disconnect right after this does not drop reply bytes the client
                            // has not yet read.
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
        /// Ends only the current client's session. The pipe object stays, so WaitForConnection can
        /// accept the next client.
        /// </summary>
        public void Disconnect()
        {
            // クライアントとの接続を切断する。（パイプを接続したままクライアントとの接続を切断する）
            try
            {
                if (_ServerPipe == null)
                {
                    throw new InvalidOperationException();
                }
                // クライアントとの接続を切断する。
                _ServerPipe.Disconnect();
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
