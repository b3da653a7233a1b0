using System;
using System.Configuration;
using System.IO;

namespace ErrorHandler
{
    /// <summary>
    /// Appends one line per message to ErrorLog.txt in the folder named by the ErrorLogPath
    /// appSetting. Logging must never break the caller, so every failure here is swallowed.
    /// </summary>
    public class ErrorHandlerClass
    {
        public void GetErrorMessage(string vMessage, string vSource)
        {
            try
            {
                string vFolder = ConfigurationManager.AppSettings["ErrorLogPath"];
                Directory.CreateDirectory(vFolder);
                File.AppendAllText(Path.Combine(vFolder, "ErrorLog.txt"),
                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " [" + vSource + "] " + vMessage + Environment.NewLine);
            }
            catch (Exception)
            {
            }
        }
    }
}
