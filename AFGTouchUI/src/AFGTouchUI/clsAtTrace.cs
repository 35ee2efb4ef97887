/*
 * Writes timestamped diagnostic records to a per-run log file through the System.Diagnostics Trace
 * listeners, and can also mail them. Init must run first: it builds the file path, replaces the
 * listener set and reads the assembly name and version. Until Init sets the initialized flag,
 * every Log call is dropped. Each Log record bundles the message with machine details and memory
 * figures taken from WMI and from processes named like the assembly. Init, Log and the mail error
 * path all lock the same static object, so records from several threads are not interleaved.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Net.Mail;
using System.Net;
using System.Management;
using System.IO;
using CommonFunctions;

namespace AFGTouchUI
{
    public static class clsAtTrace
    {
        /// <summary>
        /// Holds only the folder at first; Init then appends the file name to make the full path.
        /// </summary>
        private static string m_strTraceFilePath = string.Empty;
        private static bool m_fIsInitialized = false;
        /// <summary>
        /// Used only as the lock object shared by Init, Log and the mail error path; its value is
        /// never read.
        /// </summary>
        private static string m_strMonitor = string.Empty;
        /// <summary>
        /// Filled by Init from the executing assembly. The name also chooses which processes the
        /// memory report covers, and name and version both appear in the mail subject.
        /// </summary>
        private static string m_strProductName = string.Empty;
        private static string m_strProductVersion = string.Empty;

        public static void Init()
        {
            lock (m_strMonitor)
            {
                // The log folder lies under the shared data path; CreateDirectory also makes any
                // missing parent folders.
                m_strTraceFilePath = UtilsShare.m_strPathData + "\\AT-AFG-GS2500\\Log\\";
                if (!Directory.Exists(m_strTraceFilePath))
                {
                    Directory.CreateDirectory(m_strTraceFilePath);
                }

                // The yyyyMMddHHmmss stamp is 14 digits, so Init calls in different seconds get
                // different files, and two calls in the same second produce the same name.
                m_strTraceFilePath += "trace_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".log";
                // Clearing first removes every earlier listener, including the default one, so
                // after Init all trace output goes only to the new file.
                Trace.Listeners.Clear();
                Trace.Listeners.Add(new TextWriterTraceListener(m_strTraceFilePath));

                m_strProductName = Assembly.GetExecutingAssembly().GetName().Name;
                m_strProductVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();

                // Set before the first Log call below, otherwise that record would be discarded.
                m_fIsInitialized = true;

                Log("Init", false);
            }
        }

        /// <summary>
        /// A null exception writes nothing; otherwise its message, stack trace and failing method
        /// go out as one record, without mail.
        /// </summary>
        public static void Log(Exception objEx)
        {
            if (objEx != null)
            {
                Log(objEx.Message + "\n" + objEx.StackTrace + "\n" + objEx.TargetSite, false);
            }
        }

        /// <summary>
        /// Does nothing for a null message or before Init has run; the mail flag defaults to off.
        /// </summary>
        public static void Log(string strLog, bool fSendEmail = false)
        {
            if (strLog != null && m_fIsInitialized)
            {
                lock (m_strMonitor)
                {
                    // write fancy log record to global log file
                    string strMessage = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss.fff") + " - " + strLog + Environment.NewLine;
                    strMessage += Environment.NewLine;
                    // Each report is gathered again for every record, so each record costs a WMI
                    // query and a process scan.
                    strMessage += "SYSTEM INFO" + Environment.NewLine + GetSystemInfo() + Environment.NewLine;
                    strMessage += "SYSTEM MEMORY REPORT" + Environment.NewLine + GetSystemMemoryReport() + Environment.NewLine;
                    strMessage += "PROCESS MEMORY REPORT" + Environment.NewLine + GetProcessMemoryReport(m_strProductName) + Environment.NewLine;

                    Trace.WriteLine(@"--------------------------------------------------------");
                    Trace.WriteLine(strMessage);
                    Trace.WriteLine(@"--------------------------------------------------------");
                    // Flushed at once so the record survives if the process dies right after
                    // logging. The listener is left open: once closed it writes nothing more, so
                    // every record after the first was lost.
                    Trace.Flush();

                    // The mail carries the same text as the file record. It is sent while the lock
                    // is held, so other Log calls wait until sending ends or fails.
                    if (fSendEmail)
                    {
                        SenMail(strMessage);
                    }
                }
            }
        }

        /// <summary>
        /// Any failure while sending is caught here and, once Init has run, written as its own
        /// record; no exception reaches the caller.
        /// </summary>
        private static void SenMail(string strBody)
        {
            try
            {
                MailMessage mailMessage = new MailMessage("notifier@vendor.example", "developer@vendor.example");
                mailMessage.Subject = m_strProductName + " " + m_strProductVersion + " - Exception Notification";
                mailMessage.Body = strBody;

                NetworkCredential credential = new NetworkCredential("developer@vendor.example", "<SMTP_PASSWORD>");
                SmtpClient smtpClient = new SmtpClient("smtp.vendor.example", 25);
                smtpClient.EnableSsl = true;
                smtpClient.UseDefaultCredentials = false;
                smtpClient.Credentials = credential;
                smtpClient.Send(mailMessage);
            }
            catch (Exception ex)
            {
                if (m_fIsInitialized)
                {
                    lock (m_strMonitor)
                    {
                        // write fancy log record to global log file
                        string strMessage = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss.fff") + " - " + ex.Message + "\n" + ex.StackTrace + "\n" + ex.TargetSite;
                        Trace.WriteLine(@"--------------------------------------------------------");
                        Trace.WriteLine(strMessage);
                        Trace.WriteLine(@"--------------------------------------------------------");
                        Trace.Flush();
                        Trace.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Reads the operating system object through WMI, whose memory properties are already in
        /// kilobytes, so the values are printed unchanged. On any error it writes to the console
        /// and returns what was built so far, which may be empty.
        /// </summary>
        private static string GetSystemMemoryReport()
        {
            string strReport = string.Empty;

            try
            {
                ObjectQuery wql = new ObjectQuery("SELECT * FROM Win32_OperatingSystem");
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(wql);
                ManagementObjectCollection results = searcher.Get();

                foreach (ManagementObject result in results)
                {
                    strReport += string.Format("Total Visible Memory: {0}KB", result["TotalVisibleMemorySize"]) + Environment.NewLine;
                    strReport += string.Format("Free Physical Memory: {0}KB", result["FreePhysicalMemory"]) + Environment.NewLine;
                    strReport += string.Format("Total Virtual Memory: {0}KB", result["TotalVirtualMemorySize"]) + Environment.NewLine;
                    strReport += string.Format("Free Virtual Memory: {0}KB", result["FreeVirtualMemory"]) + Environment.NewLine;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(string.Format("Exception {0} Trace {1}", ex.Message, ex.StackTrace));
            }

            return strReport;
        }

        /// <summary>
        /// Builds one block of seven lines for each process whose name matches. Several running
        /// instances give several blocks, and none gives an empty string.
        /// </summary>
        private static string GetProcessMemoryReport(string strApplicationName)
        {
            string strReport = string.Empty;

            try
            {
                // Bytes are divided by 1024 and rounded by the #,##0 format; for example, a
                // working set of 2,097,152 bytes prints as 2,048KB.
                double dblKB = 1024D;

                var processes = Process.GetProcessesByName(strApplicationName);

                foreach (var process in processes)
                {
                    strReport += string.Format("Private Memory: {0}KB", (process.PrivateMemorySize64 / dblKB).ToString("#,##0")) + Environment.NewLine;
                    strReport += string.Format("Working Set: {0}KB", (process.WorkingSet64 / dblKB).ToString("#,##0")) + Environment.NewLine;
                    strReport += string.Format("Peak Virtual Memory: {0}KB", (process.PeakVirtualMemorySize64 / dblKB).ToString("#,##0")) + Environment.NewLine;
                    strReport += string.Format("Peak Paged Memory: {0}KB", (process.PeakPagedMemorySize64 / dblKB).ToString("#,##0")) + Environment.NewLine;
                    strReport += string.Format("Paged System Memory: {0}KB", (process.PagedSystemMemorySize64 / dblKB).ToString("#,##0")) + Environment.NewLine;
                    strReport += string.Format("Paged Memory: {0}KB", (process.PagedMemorySize64 / dblKB).ToString("#,##0")) + Environment.NewLine;
                    strReport += string.Format("Nonpaged System Memory: {0}KB", (process.NonpagedSystemMemorySize64 / dblKB).ToString("#,##0")) + Environment.NewLine;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(string.Format("Exception {0} Trace {1}", ex.Message, ex.StackTrace));
            }

            return strReport;
        }

        /// <summary>
        /// Built only from Environment properties, so it needs no error handling.
        /// </summary>
        private static string GetSystemInfo()
        {
            string strInfo = string.Empty;

            strInfo = "Machine Name: " + Environment.MachineName + Environment.NewLine;
            strInfo += "User Name: " + Environment.UserName + Environment.NewLine;
            strInfo += "User Domain Name: " + Environment.UserDomainName + Environment.NewLine;
            strInfo += "OS Version: " + Environment.OSVersion + Environment.NewLine;
            strInfo += string.Format("ProcessorCount: {0}", Environment.ProcessorCount) + Environment.NewLine;

            return strInfo;
        }
    }
}
