/*
 * Runs a form that, shortly after it opens, starts a loop answering JSON requests from a
 * named-pipe client. Each pass waits up to five seconds for a client, reads one request, runs zone
 * OCR through the OCR object or answers app_close, then sends the reply and disconnects. An
 * app_close request, or any failure other than the wait timing out, ends the loop, logs it and
 * exits the application. The Stop button only sets a flag the loop checks after each pass. The OCR
 * engine and log handle are released when the form closes or OnApplicationExit runs.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;


using System.Runtime.InteropServices;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Reflection;
using COTFileCreateApp;

namespace OCRProcessingApp
{
    public partial class OCRProcessMain : Form
    {
        private CeiInfoLog _TraceLog;
        /// <summary>
        /// Delay in milliseconds before the first tick starts the server loop.
        /// </summary>
        private int _InitIntervalTime = 50;
        /// <summary>
        /// Read by the loop only at the end of each pass, so setting it never interrupts a pass in
        /// progress.
        /// </summary>
        private bool _ConnectionCancel;
        /// <summary>
        /// Starts out completed so that the Start button's IsCompleted check works before any loop
        /// has run.
        /// </summary>
        private Task _ServerTask = Task.CompletedTask;
        
        private OCR ocr;

        public OCRProcessMain()
        {
            InitializeComponent();
            _TraceLog = new CeiInfoLog();
            Module module = Assembly.GetExecutingAssembly().GetModules()[0];
            _TraceLog.CreateInfoHandle(Marshal.GetHINSTANCE(module));
            _TraceLog.SetThreadName("OCRPrc");
            _ConnectionCancel = false;
            ocr = new OCR();
            // The engine is loaded here, before the loop can accept any request.
            ocr.Load();
            // The timer starts the loop only after construction has finished and the message loop
            // is running.
            Init_Timer.Tick += new EventHandler(this.Timer_Start_Tick);
            Init_Timer.Interval = _InitIntervalTime;
            Init_Timer.Enabled = true;
        }

        private void Timer_Start_Tick(object Sender, EventArgs e)
        {
            try
            {
                // Disabled first so that the tick fires once and starts only one loop.
                Init_Timer.Enabled = false;
                // The task is stored, not awaited. After each await, continuations resume on the
                // UI thread, so requests, including OCR, are processed there.
                _ServerTask = RunConnectionServer();
            }
            catch (Exception ex)
            {
                _TraceLog.WriteLog(
                    string.Format("Timer_Start_Tick Error = 0x{0}, Msg = {1}, Trace = {2}", ex.HResult.ToString("X8"), ex.Message, ex.StackTrace)
                    , CEIINFO_LOGTYPE.CEIINFOLOG_ERROR);
                Application.Exit();
            }
        }

        private async Task RunConnectionServer()
        {
            ConnectionServer ServerPipe = null;
            try
            {
                _TraceLog.WriteLog("RunConnectionServer Start", CEIINFO_LOGTYPE.CEIINFOLOG_OPERATION);
                // Cleared so that a Stop issued before this loop started does not end it after its
                // first pass.
                _ConnectionCancel = false;
                ServerPipe = new ConnectionServer();
                ServerPipe.CreateConnectionServer();
                do
                {
                    try
                    {
                        // A wait that times out throws TaskCanceledException, which the empty
                        // catch below swallows; the loop then checks the flag and waits again.
                        await ServerPipe.WaitForConnection();
                        string RequestMessage = ServerPipe.ReceiveMessage();
                        _TraceLog.WriteLog(string.Format("Request Message = {0}", RequestMessage), CEIINFO_LOGTYPE.CEIINFOLOG_DEBUG);
                        string ResponseMessage = ProcessRequest(RequestMessage);
                        // ProcessRequest turns every failure into a JSON reply with a result
                        // field, so this parse sees a well-formed response.
                        string result = (string)((JValue)JObject.Parse(ResponseMessage)["result"]).Value;
                        if (result== "app_close")
                        {
                            // For app_close the reply is never sent: the client is dropped, and
                            // the thrown exception is logged, rethrown and handled by the outer
                            // catch, which exits the application.
                            ServerPipe.Disconnect();
                            throw new Exception("app_close");
                        }
                        ServerPipe.SendMessage(ResponseMessage);
                        ServerPipe.Disconnect();
                        _TraceLog.WriteLog(string.Format("Response Message = {0}", ResponseMessage), CEIINFO_LOGTYPE.CEIINFOLOG_DEBUG);
                    }
                    catch (TaskCanceledException)
                    {
                    }
                    catch (Exception ex)
                    {
                        _TraceLog.WriteLog(
                            string.Format("RunConnectionServer Reserve Error = 0x{0}, Msg = {1}, Trace = {2}", ex.HResult.ToString("X8"), ex.Message, ex.StackTrace)
                            , CEIINFO_LOGTYPE.CEIINFOLOG_ERROR);
                        // Rethrowing ends the loop, so one failed request stops all serving.
                        throw;
                    }
                } while (!_ConnectionCancel);

            }
            catch (Exception ex)
            {
                _TraceLog.WriteLog(
                    string.Format("RunConnectionServer Error = 0x{0}, Msg = {1}, Trace = {2}", ex.HResult.ToString("X8"), ex.Message, ex.StackTrace)
                    , CEIINFO_LOGTYPE.CEIINFOLOG_ERROR);
                Application.Exit();
            }
            finally
            {
                // Disposing frees the pipe name, so a later loop started by the Start button can
                // create its own server.
                if (ServerPipe != null)
                {
                    ServerPipe.Dispose();
                    ServerPipe = null;
                }
            }

        }

        /// <summary>
        /// Returns the response as JSON text. Any exception, including a malformed request, a
        /// missing cmd, image_path or parameter, an unknown command or a failed OCR run, becomes an
        /// error reply instead of reaching the loop.
        /// </summary>
        private string ProcessRequest(string RequestMessage)
        {
            string ResponseMessage = "";
            try
            {
                JObject request = JObject.Parse(RequestMessage);
                JValue jv = (JValue)request["cmd"];
                if (jv == null)
                {
                    throw new InvalidDataException();
                }
                string strcmd = (string)jv.Value;
                if (strcmd == "zone_ocr")
                {
                    jv = (JValue)request["image_path"];
                    if (jv == null)
                    {
                        throw new InvalidDataException();
                    }
                    ocr.InputImage = (string)jv.Value;
                    JObject param = (JObject)request["parameter"];
                    if (param == null)
                        throw new InvalidDataException();

                    // Optional fields fall back to defaults: both languages to "english", and font
                    // and mode to "default".
                    jv = (JValue)param["language_1"];
                    if (jv == null)
                        jv = (JValue)"english";
                    ocr.Language1 = (string)jv.Value;

                    jv = (JValue)param["language_2"];
                    if (jv == null)
                        jv = (JValue)"english";
                    ocr.Language2 = (string)jv.Value;

                    jv = (JValue)param["font"];
                    if (jv == null)
                        jv = (JValue)"default";
                    ocr.Font = (string)jv.Value;

                    jv = (JValue)param["mode"];
                    if (jv == null)
                        jv = (JValue)"default";
                    ocr.Mode = (string)jv.Value;

                    jv = (JValue)param["x_pos"];
                    if (jv == null)
                        jv = (JValue)0;
                    // Negative values are clamped to zero: an x_pos of -5 becomes 0. A value
                    // Convert.ToInt32 cannot read throws, and the request gets an error reply.
                    ocr.Xpos = (Convert.ToInt32(jv.Value) < 0 ? 0 : Convert.ToInt32(jv.Value));

                    jv = (JValue)param["y_pos"];
                    if (jv == null)
                        jv = (JValue)0;
                    ocr.Ypos = (Convert.ToInt32(jv.Value) < 0 ? 0 : Convert.ToInt32(jv.Value));

                    jv = (JValue)param["width"];
                    // A missing width or height takes a fixed default size, while the x and y
                    // positions default to 0.
                    if (jv == null)
                        jv = (JValue)2481;
                    ocr.Width = (Convert.ToInt32(jv.Value) < 0 ? 0 : Convert.ToInt32(jv.Value));

                    jv = (JValue)param["height"];
                    if (jv == null)
                        jv = (JValue)3507;
                    ocr.Height = (Convert.ToInt32(jv.Value) < 0 ? 0 : Convert.ToInt32(jv.Value));

                    // Every field must be set before setup and processing run; ResultText is read
                    // only after Process has finished.
                    ocr.setupFREngine();
                    ocr.Process();

                    ResponseMessage = CreateSuccessResponse(ocr.ResultText);
                }
                else if (strcmd == "app_close")
                {
                    // Only a result of "app_close" makes the loop disconnect and close the
                    // application.
                    return CreateAppCloseResponse();

                }
                else
                {
                    throw new InvalidDataException();
                }
            }
            catch(Exception e)
            {
                ResponseMessage = CreateErrorResponse(e);
            }
            return ResponseMessage;
        }

        private static string CreateSuccessResponse(string text)
        {
            string message = "";
            try
            {
                message = new JObject(
                    new JProperty("result", "success"),
                    new JProperty("text", text),
                    new JProperty("error_code", 0),
                    new JProperty("error_message", "")
                    ).ToString();
            }
            catch (Exception)
            {
                throw;
            }
            return message;
        }


        /// <summary>
        /// The exception's HResult and Message become error_code and error_message, and text is
        /// left empty.
        /// </summary>
        private static string CreateErrorResponse(Exception ex)
        {
            string message = "";
            try
            {
                message = new JObject(
                    new JProperty("result", "error"),
                    new JProperty("text", ""),
                    new JProperty("error_code", ex.HResult),
                    new JProperty("error_message", ex.Message)
                    ).ToString();
            }
            catch (Exception)
            {
                throw;
            }
            return message;
        }

        private static string CreateAppCloseResponse()
        {
            string message = "";
            try
            {
                message = new JObject(
                    new JProperty("result", "app_close"),
                    new JProperty("text", ""),
                    new JProperty("error_code", 0),
                    new JProperty("error_message", "")
                    ).ToString();
            }
            catch (Exception)
            {
                throw;
            }
            return message;
        }

        /// <summary>
        /// Errors are ignored so that closing goes on even if the engine or the log fails to
        /// release.
        /// </summary>
        private void CloseApp()
        {
            try
            {
                ocr.Unload();
                _TraceLog.ReleaseInfoHandle();
            }
            catch(Exception)
            {
            }
        }

        public void OnApplicationExit(object sender, EventArgs e)
        {
            _TraceLog.WriteLog("OnApplicationExit", CEIINFO_LOGTYPE.CEIINFOLOG_OPERATION);
            CloseApp();
        }

        private void OCRProcessMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            CloseApp();
        }

        private void startButton_Click(object sender, EventArgs e)
        {
            // A loop that is still running, even one told to stop, serves on. The pipe allows one
            // server, so a new loop starts only after the last one has ended.
            _ConnectionCancel = false;
            if (_ServerTask.IsCompleted)
            {
                _ServerTask = RunConnectionServer();
            }
        }

        private void stopButton_Click(object sender, EventArgs e)
        {
            // The loop stops only after its current pass, which can take up to the five-second
            // wait plus one request.
            _ConnectionCancel = true;
        }


    }
}
