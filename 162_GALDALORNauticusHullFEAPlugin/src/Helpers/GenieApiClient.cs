/*
 * Starts a server executable from a GenieApi folder under the application directory, passing the
 * timeout as its only argument. It then talks to that server over a local named pipe, one text
 * line per request and one line per reply. Void commands expect the reply "ok", and any other text
 * is thrown as an exception message; value commands parse the reply instead. Requests and replies
 * pair up by order on the single pipe, so each call must read its reply before the next command is
 * sent. Dispose asks the server to exit and kills it if it is still running after about a second.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Text;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.Helpers
{
    public class GenieApiClient : IDisposable
    {
        private Process _process;
        private NamedPipeClientStream _pipe;
        private StreamReader _reader;
        private StreamWriter _writer;
        /// <summary>
        /// Holds the server's stdout and stderr lines only when it runs hidden; otherwise nothing
        /// is collected and this stays empty.
        /// </summary>
        public StringBuilder ServerOutput { get; private set; } = new StringBuilder();
        public GenieApiClient(bool runServerHidden = false,int timeOutInMilleSeconds = 20000)
        {
            var serverPath = Path.Combine(AppContext.BaseDirectory, "GenieApi\\MELVENIX.Nauticus.Hull.GenieApiServer.exe");
            var startInfo = new ProcessStartInfo
            {
                FileName = serverPath,
                Arguments = timeOutInMilleSeconds.ToString()
            };

            _process = new Process();
            _process.StartInfo = startInfo;

            if (runServerHidden)
            {
                // Redirecting output requires UseShellExecute to be false. The handlers are
                // attached before Start, and reading begins only after the process has started.
                startInfo.RedirectStandardOutput = true;
                startInfo.RedirectStandardError = true;
                startInfo.UseShellExecute = false;
                startInfo.CreateNoWindow = true;

                _process.OutputDataReceived += (sender, e) => ServerOutput.AppendLine(e.Data);
                _process.ErrorDataReceived += (sender, e) => ServerOutput.AppendLine(e.Data);
            }

            if (!_process.Start())
            {
                throw new System.Exception("GenieApiServer.exe did not start");
            }

            if (runServerHidden)
            {
                _process.BeginOutputReadLine();
                _process.BeginErrorReadLine();
            }

            // The pipe name is fixed and "." means the local machine, so the client connects to
            // whichever server currently owns that name.
            _pipe = new NamedPipeClientStream(".", "GeniE_API_Pipe", PipeDirection.InOut);
            try
            {
                _pipe.Connect(5000); // TimeOut 5 sekunder
                // Connect can succeed against another server instance even though the one just
                // launched has died, which is why the exit check follows it.
                if (_process.HasExited) throw new Exception("GenieApiServer exited premature on connection");
                if (!_pipe.IsConnected) throw new Exception("Could not connect to GenieApiServer");
            }
            catch
            {
                // On any failure, the pipe and the started process are cleaned up before the
                // original exception is rethrown, so a failed constructor leaves no server
                // running.
                try { _pipe.Dispose(); } catch { }
                try { if (!_process.HasExited) _process.Kill(); } catch { }
                _process.Dispose();
                throw;
            }
            _reader = new StreamReader(_pipe);
            // AutoFlush sends each request line at once; without it the request would stay
            // buffered and the following ReadLine would wait forever.
            _writer = new StreamWriter(_pipe) { AutoFlush = true };
        }
        
        public void Dispose()
        {
            try {

                // The "Exit" line and the stream disposal happen only while the pipe is connected;
                // the process is still checked below in either case.
                if(_pipe.IsConnected)
                {
                    try { _writer.WriteLine("Exit"); } catch { }
                    _writer?.Dispose();
                    _reader?.Dispose();
                    _pipe.Dispose();
                }

            } catch { }
            try
            {
                if (_process?.HasExited == false)
                {
                    // Gives the server about one second to end on its own after "Exit" before it
                    // is killed.
                    _process.WaitForExit(1000); // wait for ~1s
                    if (!_process.HasExited) _process.Kill();
                }
            }
            catch { }

        }
        /// <summary>
        /// A null reply (end of stream) or an empty reply is diagnosed in order: a lost pipe, then
        /// an exited server with its exit code, then a generic error.
        /// </summary>
        private void EvaluateVoidRespons(string response)
        {
            if (string.IsNullOrEmpty(response))
            {
                if (!_pipe.IsConnected) throw new Exception("Connection to server is lost");
                if (_process.HasExited) throw new Exception("Server has exited with code "+_process.ExitCode.ToString());
                throw new Exception("No response confirmed");
            }
            else if(response != "ok")
            {
                throw new Exception(response);
            }
        }
        /// <summary>
        /// Returns any non-empty reply unchanged; empty or missing replies get the same diagnosis
        /// as in EvaluateVoidRespons.
        /// </summary>
        private string EvaluateStringRespons(string response)
        {
            if (string.IsNullOrEmpty(response))
            {
                if (!_pipe.IsConnected) throw new Exception("Connection to server is lost");
                if (_process.HasExited) throw new Exception("Server has exited with code " + _process.ExitCode.ToString());
                throw new Exception("No response confirmed");
            }
            else
            {
                return response ?? throw new Exception(response);
            }
            
        }

        #region CalculationManager Commands
        
        /// <summary>
        /// The argument is placed inside double quotes in the command line, and the call blocks
        /// until the server answers one line.
        /// </summary>
        public void CreateNew(string databaseName)
        {
            _writer.WriteLine($"CreateNew(\"{databaseName}\");");
            var response = _reader.ReadLine();
            EvaluateVoidRespons(response);
        }
        public void OpenExisting(string databaseName)
        {
            _writer.WriteLine($"OpenExisting(\"{databaseName}\");");
            var response = _reader.ReadLine();
            EvaluateVoidRespons(response);
        }
        public void Save()
        {
            _writer.WriteLine($"Save();");
            var response = _reader.ReadLine();
            EvaluateVoidRespons(response);
        }        
        public void ExecuteScriptCommand(string scriptCommand)
        {
            _writer.WriteLine($"ExecuteScriptCommand(\"{scriptCommand}\");");
            var response = _reader.ReadLine();
            EvaluateVoidRespons(response);
        }

        public void ReadCommandFile(string commandFile)
        {
            _writer.WriteLine($"ReadCommandFile(\"{commandFile}\");");
            var response = _reader.ReadLine();
            EvaluateVoidRespons(response);
        }
        public void ScriptDefaultCommands()
        {
            _writer.WriteLine($"ScriptDefaultCommands();");
            var response = _reader.ReadLine();
            EvaluateVoidRespons(response);
        }

        #endregion CalculationManager Commands
        #region Core Services Commands
        /// <summary>
        /// The server evaluates the expression and replies with text, which int.Parse reads using
        /// the current culture.
        /// </summary>
        public int ParseInt(string scriptExpression)
        {
            _writer.WriteLine($"ParseInt(\"{scriptExpression}\");");
            var response = _reader.ReadLine();
            var stringResponse = EvaluateStringRespons(response);
            return int.Parse(stringResponse);
        }

        public double ParseDouble(string scriptExpression)
        {
            _writer.WriteLine($"ParseDouble(\"{scriptExpression}\");");
            var response = _reader.ReadLine();
            var stringResponse = EvaluateStringRespons(response);
            // double.Parse uses the current culture, so the decimal separator in the reply must
            // match that culture.
            return double.Parse(stringResponse);
        }

        public string ParseString(string scriptExpression)
        {
            _writer.WriteLine($"ParseString(\"{scriptExpression}\");");
            var response = _reader.ReadLine();
            return EvaluateStringRespons(response);

        }

        /// <summary>
        /// bool.Parse accepts "True" or "False" in any letter case; any other reply throws a
        /// FormatException.
        /// </summary>
        public bool IsOpen()
        {
            _writer.WriteLine($"IsOpen();");
            var response = _reader.ReadLine();
            var stringResponse = EvaluateStringRespons(response);
            return bool.Parse(stringResponse);

        }

        #endregion Core Services
    }
}
