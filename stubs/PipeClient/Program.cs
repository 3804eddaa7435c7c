// Stand-in for the host program that drives COTFileCreateApp and OCRProcessingApp: sends one JSON
// request to a named pipe, framed as their ConnectionServer reads it (a 4-byte little-endian
// length, then that many bytes of UTF-8 text), and prints the reply framed the same way.
using System;
using System.IO;
using System.IO.Pipes;
using System.Text;

namespace PipeClient
{
    public static class Program
    {
        /// <summary>
        /// PipeClient &lt;pipe name&gt; [request file]; without a file, the request is read from
        /// standard input.
        /// </summary>
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: PipeClient <pipe name> [request file]");
                return 2;
            }
            string request = args.Length > 1 ? File.ReadAllText(args[1]) : Console.In.ReadToEnd();
            string reply = Send(args[0], request);
            Console.WriteLine(reply ?? "(the server closed the connection without a reply)");
            return 0;
        }

        /// <summary>
        /// Waits up to timeout milliseconds for the server, sends the request and returns the
        /// reply, or null when the server closes the connection without one.
        /// </summary>
        public static string Send(string pipeName, string request, int timeout = 30000)
        {
            using (var pipe = new NamedPipeClientStream(".", pipeName, PipeDirection.InOut))
            {
                pipe.Connect(timeout);
                byte[] body = Encoding.UTF8.GetBytes(request);
                pipe.Write(BitConverter.GetBytes(body.Length), 0, 4);
                pipe.Write(body, 0, body.Length);
                pipe.Flush();
                byte[] length = Read(pipe, 4);
                byte[] reply = length == null ? null : Read(pipe, BitConverter.ToInt32(length, 0));
                return reply == null ? null : Encoding.UTF8.GetString(reply);
            }
        }

        /// <summary>
        /// Returns null when the stream ends before count bytes.
        /// </summary>
        private static byte[] Read(Stream stream, int count)
        {
            var buffer = new byte[count];
            for (int done = 0, read; done < count; done += read)
            {
                read = stream.Read(buffer, done, count - done);
                if (read == 0)
                {
                    return null;
                }
            }
            return buffer;
        }
    }
}
