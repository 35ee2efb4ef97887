/*
 * Controls a local service over named pipes instead of through the service control manager. Stop,
 * Pause and Continue each open the command pipe, send one tag string and close it, and they report
 * false on any failure. A timer created in the constructor polls the status pipe once a second and
 * maps the tag it reads to a ServiceControllerStatus, which Status returns. Start always refuses,
 * and Dispose stops the polling.
 */
using System;
using System.ServiceProcess;
using System.IO.Pipes;
using System.IO;
using System.Threading;

namespace DraviVex
{

    internal sealed class NamedPipeServiceCommands : IServiceCommands
    {

        /// <summary>
        /// The command pipe takes a fresh connection per command; one tag string is written and the
        /// pipe is closed.
        /// </summary>
        private const string PipeNameCmd = "AwgGsVxi11ServiceCmd";
        /// <summary>
        /// Status pipe, read only by the timer callback.
        /// </summary>
        private const string PipeNameStatus = "AwgGsVxi11ServiceStatus";

        private Timer _timer;
        /// <summary>
        /// Null until the first status read succeeds; only Callback writes it.
        /// </summary>
        private ServiceControllerStatus? _status;

        public NamedPipeServiceCommands()
        {
            _timer = new Timer(Callback);

            // The first poll runs 500 ms after construction and then every 1000 ms, on a
            // thread-pool thread.
            _timer.Change(500, 1000);
        }

        public void Dispose()
        {
            _timer.Dispose();
        }

        public ServiceControllerStatus? Status
        {
            get
            {
                return _status;
            }
        }

        public bool CanStart
        {
            get
            {
                // Starting is not offered here: CanStart is false and Start does nothing and
                // returns false.
                return false;
            }
        }

        public bool Start()
        {
            return false;
        }

        /// <summary>
        /// True only means the tag was written; it does not confirm that the service acted. Any
        /// exception, including a connect timeout, gives false.
        /// </summary>
        public bool Stop()
        {
            try
            {
                using (var clientPipe = new NamedPipeClientStream(".", PipeNameCmd, PipeDirection.InOut))
                {
                    // Like Pause and Continue, this connect gives up after one second if the
                    // service has not opened the command pipe.
                    clientPipe.Connect(1000);

                    var sw = new BinaryWriter(clientPipe);
                    // BinaryWriter sends the string with a length prefix, the format
                    // BinaryReader.ReadString expects.
                    sw.Write("<STOP>");
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        public bool Pause()
        {
            try
            {
                using (var clientPipe = new NamedPipeClientStream(".", PipeNameCmd, PipeDirection.InOut))
                {
                    clientPipe.Connect(1000);

                    var sw = new BinaryWriter(clientPipe);
                    sw.Write("<PAUSE>");
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        public bool Continue()
        {
            try
            {
                using (var clientPipe = new NamedPipeClientStream(".", PipeNameCmd, PipeDirection.InOut))
                {
                    clientPipe.Connect(1000);

                    var sw = new BinaryWriter(clientPipe);
                    sw.Write("<CONTINUE>");
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs once per timer tick: it connects to the status pipe, reads one string and updates
        /// _status from the tag it contains.
        /// </summary>
        private void Callback(object state)
        {
            try
            {
                using (var statusPipe = new NamedPipeClientStream(".", PipeNameStatus, PipeDirection.InOut))
                {
                    statusPipe.Connect(1000);

                    var sr = new BinaryReader(statusPipe);

                    var status = sr.ReadString();

                    // The first matching tag wins, and a string with no known tag leaves _status
                    // as it was.
                    if (status.Contains("<SERVICE_STOPPED>"))
                    {
                        _status = ServiceControllerStatus.Stopped;
                    }
                    else if (status.Contains("<SERVICE_START_PENDING>"))
                    {
                        _status = ServiceControllerStatus.StartPending;
                    }
                    else if (status.Contains("<SERVICE_STOP_PENDING>"))
                    {
                        _status = ServiceControllerStatus.StopPending;
                    }
                    else if (status.Contains("<SERVICE_RUNNING>"))
                    {
                        _status = ServiceControllerStatus.Running;
                    }
                    else if (status.Contains("<SERVICE_CONTINUE_PENDING>"))
                    {
                        _status = ServiceControllerStatus.ContinuePending;
                    }
                    else if (status.Contains("<SERVICE_PAUSE_PENDING>"))
                    {
                        _status = ServiceControllerStatus.PausePending;
                    }
                    else if (status.Contains("<SERVICE_PAUSED>"))
                    {
                        _status = ServiceControllerStatus.Paused;
                    }
                }
            }
            catch (System.TimeoutException) 
            {
                // A status pipe that does not accept a connection within one second counts as a
                // stopped service; any other exception leaves _status unchanged.
                _status = ServiceControllerStatus.Stopped;
            }
            catch (Exception)
            {
            }
        }

    }

}
