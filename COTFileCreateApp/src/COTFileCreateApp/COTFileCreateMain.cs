/*
 * Runs a named-pipe server that takes JSON requests to build a pdf, docx, xlsx or pptx file from a
 * list of images through a shared CreateFile object, and answers each one with a JSON success or
 * error result. The constructor sets up the log, picks the pipe name from the command line, loads
 * CreateFile with a progress notifier, and then starts a 50 ms timer. The timer tick starts
 * RunConnectionServer once the message loop is running. Each client connection carries one
 * request: wait, receive, ProcessRequest, send, disconnect. An "app_close" command ends the loop
 * and calls Application.Exit, and OnApplicationExit, when it is invoked, unloads CreateFile and
 * releases the log handle.
 */
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace COTFileCreateApp
{
    /// <summary>
    /// COTFileCreateApp main 
    /// </summary>
    public partial class COTFileCreateMain : Form
    {
        /// <summary>
        /// CeiInfoLog
        /// </summary>
        private CeiInfoLog _TraceLog;
        /// <summary>
        /// CancelRequestFlag
        /// </summary>
        private bool _ConnectionCancel;
        /// <summary>
        /// CreateFile
        /// </summary>
        private CreateFile create_file;
        /// <summary>
        /// PipeConnectionName
        /// </summary>
        private string _PipeConnectionName;

        /// <summary>
        /// COTFileCreateMain
        /// </summary>
        public COTFileCreateMain()
        {
            try
            {
                InitializeComponent();

                _TraceLog = new CeiInfoLog();
                // The handle of the executing assembly's first module is passed to the log as its
                // instance handle.
                Module module = Assembly.GetExecutingAssembly().GetModules()[0];
                _TraceLog.CreateInfoHandle(Marshal.GetHINSTANCE(module));
                _TraceLog.SetThreadName("COTFile");

                // PipeConnectionNameの取得
                _ConnectionCancel = false;

                // Element 0 of GetCommandLineArgs is the program path, so args[2] is the second
                // user argument. For example, "COTFileCreateApp.exe x MyPipe" gives the pipe name
                // "MyPipe". With one or no user arguments, the default name is used.
                var args = Environment.GetCommandLineArgs();
               if (args.Count() >= 3)
                {
                    _PipeConnectionName = args[2];
                    _TraceLog.WriteLog($"COTFileCreateMain Specified pipe name: = {_PipeConnectionName}", CEIINFO_LOGTYPE.CEIINFOLOG_DEBUG);
                }
                else
                {
                    _PipeConnectionName = "COTFileCreateApp"; // default value.
                    _TraceLog.WriteLog($"COTFileCreateMain Default pipe name: = {_PipeConnectionName}", CEIINFO_LOGTYPE.CEIINFOLOG_DEBUG);
                }

                // One CreateFile instance is loaded here and reused for every request, so it keeps
                // its loaded state and properties across connections.
                create_file = new CreateFile();
                create_file.Load();

                create_file.notify_progress = new NotifyProgress();
                create_file.notify_progress.Init();

                create_file.TraceLog = _TraceLog;

                // Starting the server from a timer tick lets the constructor return and the
                // message loop start first. The tick then runs on the UI thread.
                Init_Timer.Tick += new System.EventHandler(Timer_Start_Tick);
                // _InitIntervalTime is already 50 here because field initializers run before the
                // constructor body, wherever the field is declared.
                Init_Timer.Interval = _InitIntervalTime;
                Init_Timer.Enabled = true;

            }
            catch (Exception ex)
            {
                _TraceLog.WriteLog($"Timer_Start_Tick Error = 0x{ex.HResult:X8}, Msg = {ex.Message}, Trace = {ex.StackTrace}", CEIINFO_LOGTYPE.CEIINFOLOG_ERROR);
                // The message loop has not started yet, so Application.Exit would not end it.
                Environment.Exit(1);
            }
        }

        /// <summary>
        /// Delay in milliseconds before the first timer tick starts the pipe server.
        /// </summary>
        private readonly int _InitIntervalTime = 50; // miri second

        private void Timer_Start_Tick(object Sender, EventArgs e)
        {
            try
            {
                // Disabling the timer first makes it fire once. Otherwise it would tick every 50
                // ms and start another server each time.
                Init_Timer.Enabled = false;
                // The returned task is not awaited. Only exceptions thrown before the first await
                // inside RunConnectionServer reach this catch, and later ones are handled inside
                // RunConnectionServer itself.
                RunConnectionServer();
            }
            catch (Exception ex)
            {
                _TraceLog.WriteLog($"Timer_Start_Tick Error = 0x{ex.HResult:X8}, Msg = {ex.Message}, Trace = {ex.StackTrace}", CEIINFO_LOGTYPE.CEIINFOLOG_ERROR);
                Application.Exit();
            }
        }

        /// <summary>
        /// NamedPipe Server Operation
        /// </summary>
        /// <returns>Task</returns>
        private async Task RunConnectionServer()
        {
            // Declared outside the try so that the finally block can dispose the pipe whichever
            // way the method leaves.
            ConnectionServer ServerPipe = null;
            try
            {
                _TraceLog.WriteLog("RunConnectionServer Start", CEIINFO_LOGTYPE.CEIINFOLOG_OPERATION);

                _ConnectionCancel = false;

                // Named Pipeサーバを作成する
                ServerPipe = new ConnectionServer();
                
                ServerPipe.CreateConnectionServer(_PipeConnectionName);

                // Each pass serves exactly one client connection. The loop repeats while
                // _ConnectionCancel stays false, and it is otherwise left only through an
                // exception.
                do
                {
                    // TaskCanceledException from a pass is ignored and the loop waits for the next
                    // client. Any other exception is logged and rethrown, which ends the server.
                    try
                    {
                        // クライアントからの要求を待機する、
                        await ServerPipe.WaitForConnection();

                        // クライアントから文字列を取得する
                        var RequestMessage = ServerPipe.ReceiveMessage();

                        // クライアントから取得した文字列の長さを出力する
                        _TraceLog.WriteLog($"Request Message Length = {RequestMessage.Length}", CEIINFO_LOGTYPE.CEIINFOLOG_DEBUG);
                        // 受信メッセージ処理
                        var ResponseMessage = ProcessRequest(RequestMessage);

                        // 処理結果を返す
                        if (ResponseMessage == "app_close")
                        {
                            //クライアントとの接続を切断する。
                            ServerPipe.Disconnect();
                            // No reply is sent for "app_close". The thrown exception is logged and
                            // rethrown by the inner catch, reaches the outer catch that calls
                            // Application.Exit, and the finally block disposes the pipe.
                            throw (new Exception("app_close"));
                        }
                        // クライアントに文字列を送信する
                        ServerPipe.SendMessage(ResponseMessage);
                        //クライアントとの接続を切断する。
                        ServerPipe.Disconnect();
                        // The response is logged after the client has been disconnected, so a
                        // logging failure here still counts as an error that stops the server.
                        _TraceLog.WriteLog($"Response Message = {ResponseMessage}", CEIINFO_LOGTYPE.CEIINFOLOG_DEBUG);
                    }
                    catch (TaskCanceledException)
                    {
                        // do nothing.
                    }
                    catch (Exception ex)
                    {
                        _TraceLog.WriteLog($"RunConnectionServer Reserve Error = 0x{ex.HResult:X8}, Msg = {ex.Message}, Trace = {ex.StackTrace}", CEIINFO_LOGTYPE.CEIINFOLOG_ERROR);
                        throw;
                    }
                } while (_ConnectionCancel == false);
            }
            catch (Exception ex)
            {
                _TraceLog.WriteLog($"RunConnectionServer Error = 0x{ex.HResult:X8}, Msg = {ex.Message}, Trace = {ex.StackTrace}", CEIINFO_LOGTYPE.CEIINFOLOG_ERROR);
                // Every path out of the loop ends here, including the normal "app_close" shutdown,
                // so it is always logged at error level.
                Application.Exit();
			}
            finally
            {
                if (ServerPipe != null)
                {
                    ServerPipe.Dispose();
                    ServerPipe = null;
                }
            }
        }

        /// <summary>
        /// Method name: ProcessRequest(string RequestMessage)
        /// Description: 要求文字列を処理する。
        /// </summary>
        /// <param name="RequestMessage"></param>
        /// <returns></returns>
        private string ProcessRequest(string RequestMessage)
        {
            // 返信用（okかng）
            string ResponseMessage = "";
            // Any exception in this block becomes a JSON error reply instead of propagating. This
            // covers malformed JSON, missing keys, bad casts and failures inside CreateFile, so
            // the pipe loop keeps running.
            try
            {
                JObject jo = JObject.Parse(RequestMessage);

                // The "cmd" key must hold a plain JSON value. If it is missing or is an object or
                // array, the as-cast yields null and InvalidDataException is thrown.
                var jv = jo["cmd"] as JValue;
                if (jv == null)
                {
                    throw (new InvalidDataException());
                }
                string commandStr = (string)jv.Value;
                if (commandStr == "file_create")
                {
                    jv = jo["type"] as JValue;
                    if (jv == null)
                    {
                        throw (new InvalidDataException());
                    }
                    // The (string) cast works for JSON strings. A number or boolean holds a
                    // non-string Value, so the cast throws InvalidCastException and the request
                    // returns an error.
                    create_file.Type = (string)jv.Value;

                    jv = jo["save_path"] as JValue;
                    if (jv == null)
                    {
                        throw (new InvalidDataException());
                    }
                    create_file.SavePath = (string)jv.Value;

                    // input_images
                    JArray images = jo["image_list"] as JArray;
                    if (images == null)
                    {
                        throw (new InvalidDataException());
                    }

                    List<string> list = new List<string>();
                    foreach (JToken item in images)
                    {
                        // Every array element must be a JSON value. A nested object or array makes
                        // jval null, and the Value access then throws, which fails the whole
                        // request.
                        var jval = item as JValue;
                        var value = (string)jval.Value;
                        list.Add(value);
                        
                    }
                    create_file.InputImage = list;
                    
                    // parameter
                    JObject param_obj = jo["parameter"] as JObject;
                    if (param_obj == null)
                    {
                        throw (new InvalidDataException());
                    }

                    // A type outside these four skips the type-specific options, but the common
                    // options below are still read and the file is still processed.
                    if (create_file.Type == "pdf")
                    {
                        GetPDFParamsFromJSON(param_obj);
                    }
                    else if (create_file.Type == "docx")
                    {
                        GetDOCXParamsFromJSON(param_obj);
                    }
                    else if (create_file.Type == "xlsx")
                    {
                        GetXLSXParamsFromJSON(param_obj);
                    }
                    else if (create_file.Type == "pptx")
                    {
                        GetPPTXParamsFromJSON(param_obj);
                    }

                    // These four keys are required for every type. A missing key leaves jv null,
                    // and the .Value access throws, so the request ends in an error reply.
                    jv = param_obj["language_1"] as JValue;
                    create_file.Language1 = (string)jv.Value;

                    jv = param_obj["language_2"] as JValue;
                    create_file.Language2 = (string)jv.Value;

                    jv = param_obj["font"] as JValue;
                    create_file.Font = (string)jv.Value;

                    jv = param_obj["mode"] as JValue;
                    create_file.Mode = (string)jv.Value;

                    // The engine is set up and Process is called only after every field above has
                    // been read without error. A malformed request therefore never reaches file
                    // creation.
                    create_file.setupFREngine();

                    // create file
                    create_file.Process();

                    ResponseMessage = CreateSuccessResponse();
                }
                else if (commandStr == "app_close")
                {
                    // The bare string "app_close" is returned instead of JSON, and
                    // RunConnectionServer compares against it to trigger shutdown.
                    ResponseMessage = "app_close";
                }
                else
                {
                    throw (new InvalidDataException());
                }
            }
            catch (Exception ex)
            {
                ResponseMessage = CreateErrorResponse(ex);
            }

            return ResponseMessage;
        }

        // PDFオプション
        private void GetPDFParamsFromJSON(JObject ParamObj)
        {
            // As with the common keys, any missing option key here throws when .Value is read, and
            // the error is turned into an error reply by ProcessRequest.
            var jv = ParamObj["add_ocr"] as JValue;
            create_file.AddOcr = (string)jv.Value;
            
            jv = ParamObj["comp_mode"] as JValue;
            create_file.CompMode = (string)jv.Value;
            
            jv = ParamObj["comp_quality"] as JValue;
            // Convert.ToInt32 accepts a JSON integer, which is held as a long, or a numeric
            // string: 80 or "80" both give 80. A value beyond the int range throws
            // OverflowException.
            create_file.CompQuality = Convert.ToInt32(jv.Value);

            jv = ParamObj["pdfa"] as JValue;
            create_file.PdfA = (string)jv.Value;

            // PDF requests must include a "security" object. Without it, InvalidDataException is
            // thrown before any security field is read.
            JObject security_obj = ParamObj["security"] as JObject;
            if (security_obj == null)
            {
                throw (new InvalidDataException());
            }

            jv = security_obj["encrypt_level"] as JValue;
            create_file.EncryptLevel = (string)jv.Value;

            jv = security_obj["open_password"] as JValue;
            create_file.OpenPassword = (string)jv.Value;
            
            jv = security_obj["owner_password"] as JValue;
            create_file.OwnerPassword = (string)jv.Value;

            jv = security_obj["prohibit_copy"] as JValue;
            create_file.ProhibitCopy = (string)jv.Value;

            jv = security_obj["prohibit_edit"] as JValue;
            create_file.ProhibitEdit = (string)jv.Value;

            jv = security_obj["prohibit_print"] as JValue;
            create_file.ProhibitPrint = (string)jv.Value;

            jv = security_obj["use_open_password"] as JValue;
            create_file.UseOpenPassword = (string)jv.Value;
            
            jv = security_obj["use_owner_password"] as JValue;
            create_file.UseOwnerPassword = (string)jv.Value;
        }

        // WORDオプション
        private void GetDOCXParamsFromJSON(JObject ParamObj)
        {
            // Properties are written onto the shared create_file. Options belonging to other types
            // are not cleared, so they keep whatever values an earlier request set.
            var jv = ParamObj["keep_lines"] as JValue;
            create_file.KeepLines = (string)jv.Value;

            jv = ParamObj["page_synthesis_mode"] as JValue;
            create_file.PageSynthesisMode = (string)jv.Value;

            jv = ParamObj["write_running_titles"] as JValue;
            create_file.WriteRunningTitles = (string)jv.Value;
        }

        // EXCELオプション
        private void GetXLSXParamsFromJSON(JObject ParamObj)
        {
            // The xlsx options set WriteRunningTitles, the same property the docx and pptx options
            // write.
            var jv = ParamObj["convert_string_numbers"] as JValue;
            create_file.ConvertStringNumbers = (string)jv.Value;

            jv = ParamObj["onepage_perworksheet"] as JValue;
            create_file.OnePagePerWorkSheet = (string)jv.Value;

            jv = ParamObj["remove_formatting"] as JValue;
            create_file.RemoveFormatting = (string)jv.Value;

            jv = ParamObj["tables_only"] as JValue;
            create_file.TablesOnly = (string)jv.Value;

            jv = ParamObj["write_running_titles"] as JValue;
            create_file.WriteRunningTitles = (string)jv.Value;
        }

        // POWERPOINTオプション
        private void GetPPTXParamsFromJSON(JObject ParamObj)
        {
            var jv = ParamObj["keep_lines"] as JValue;
            create_file.KeepLines = (string)jv.Value;

            jv = ParamObj["wraptext_inblock"] as JValue;
            create_file.WrapTextInBlock = (string)jv.Value;

            jv = ParamObj["write_running_titles"] as JValue;
            create_file.WriteRunningTitles = (string)jv.Value;
        }

        /// <summary>
        /// MethodName：CreateSuccessResponse()
        /// Description：Json形式で成功レスポンスを作成する。
        /// </summary>
        private string CreateSuccessResponse(string text = "")
        {
            string ResponseMessage = "";  
            try
            {
                // Builds {"result":"success","error_code":0,"error_message":""}. JObject.ToString
                // formats it with indentation, so the reply spans several lines.
                ResponseMessage = new JObject(
                            new JProperty("result", "success"),
                            new JProperty("error_code", 0),
                            new JProperty("error_message", "")
                        ).ToString();
            }
            catch (Exception)
            {
                throw;
            }
            return ResponseMessage;
        }

        /// <summary>
        /// MethodName：CreateErrorResponse()
        /// Description：Json形式でエラーレスポンスを作成する。
        /// </summary>
        private string CreateErrorResponse(Exception ex)
        {
            string ResponseMessage = "";
            try
            {
                // error_code carries the exception's HResult as a signed integer, and
                // error_message carries its Message. Both are taken directly from the exception
                // that ProcessRequest caught.
                ResponseMessage = new JObject(
                               new JProperty("result", "error"),
                               new JProperty("error_code", ex.HResult),
                               new JProperty("error_message", ex.Message)
                               ).ToString();
            }
            catch (Exception)
            {
                throw;
            }
            return ResponseMessage;
        }

        /// <summary>
        /// UnLoad COTFile
        /// </summary>
        private void CloseApp()
        {
            try
            {
                // UnLoad COTFile
                create_file.Unload();
               // If Unload throws, the handler below swallows the exception and ReleaseInfoHandle
               // is skipped.
               _TraceLog.ReleaseInfoHandle();
            }
            catch (Exception)
            {
                // do nothing.
            }
        }
        /// <summary>
        /// On Process Exit
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnApplicationExit(object sender, EventArgs e)
        {
            // The log line is written before CloseApp because CloseApp releases the log handle.
            _TraceLog.WriteLog("OnApplicationExit", CEIINFO_LOGTYPE.CEIINFOLOG_OPERATION);
            CloseApp();
        }

        private void COTFileCreateMain_FormClosed(object sender, FormClosedEventArgs e) 
        {
        }
    }
}
