// Stand-in for the instrument's remote-control (SCPI over VXI-11) service, which the program
// pauses while it owns the instrument (clsUtility.PauseSCPIService). It serves the two local named
// pipes DraviVex.NamedPipeServiceCommands uses: on "AwgGsVxi11ServiceCmd" it reads one
// length-prefixed string per connection (<PAUSE>, <CONTINUE>, <STOP>) and acts on it; on
// "AwgGsVxi11ServiceStatus" it writes its state (<SERVICE_RUNNING>, <SERVICE_PAUSED>, ...) to each
// connection. It starts running and exits on <STOP>. On Linux the pipes are Unix sockets.
using System;
using System.IO;
using System.IO.Pipes;
using System.Threading;

namespace Vxi11Service
{
    class Program
    {
        private const string PipeNameCmd = "AwgGsVxi11ServiceCmd";
        private const string PipeNameStatus = "AwgGsVxi11ServiceStatus";

        private static volatile string m_strStatus = "<SERVICE_RUNNING>";

        static void Main(string[] args)
        {
            Thread threadStatus = new Thread(ServeStatus);
            threadStatus.IsBackground = true;
            threadStatus.Start();

            // One server instance per pipe, disconnected after each client: a new instance per
            // client would drop the clients already queued on the old one.
            NamedPipeServerStream cmdPipe = new NamedPipeServerStream(PipeNameCmd, PipeDirection.InOut, 1);
            Console.WriteLine("Vxi11Service stand-in running");
            bool fStop = false;
            while (!fStop)
            {
                cmdPipe.WaitForConnection();
                string strCommand = string.Empty;
                try
                {
                    strCommand = new BinaryReader(cmdPipe).ReadString();
                }
                catch (IOException)
                {
                }
                cmdPipe.Disconnect();

                if (strCommand.Contains("<PAUSE>"))
                {
                    m_strStatus = "<SERVICE_PAUSED>";
                }
                else if (strCommand.Contains("<CONTINUE>"))
                {
                    m_strStatus = "<SERVICE_RUNNING>";
                }
                else if (strCommand.Contains("<STOP>"))
                {
                    m_strStatus = "<SERVICE_STOPPED>";
                    fStop = true;
                }
                Console.WriteLine(strCommand + " -> " + m_strStatus);
            }
            cmdPipe.Dispose();
        }

        /// <summary>
        /// Answers every connection to the status pipe with the current state.
        /// </summary>
        private static void ServeStatus()
        {
            NamedPipeServerStream statusPipe = new NamedPipeServerStream(PipeNameStatus, PipeDirection.InOut, 1);
            while (true)
            {
                statusPipe.WaitForConnection();
                try
                {
                    BinaryWriter bw = new BinaryWriter(statusPipe);
                    bw.Write(m_strStatus);
                    bw.Flush();
                    // Waits for the client to close its end, so the reply is read before the
                    // connection goes.
                    statusPipe.ReadByte();
                }
                catch (IOException)
                {
                }
                statusPipe.Disconnect();
            }
        }
    }
}
