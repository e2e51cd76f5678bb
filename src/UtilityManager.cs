using System;
using System.IO;

namespace TORVIRIA
{
    public class UtilityManager
    {
        public UtilityManager()
        {
        }

        //Appends the time, the message and the exception to the file named by the LogFile setting;
        //a relative path is taken from the application's base directory.
        public void LogException(Exception ex, string message)
        {
            StartupManager startUp = new StartupManager();
            string logFile = startUp.Configuration("LogFile");
            if (logFile == null || logFile == "")
                logFile = "TORVIRIA.log";

            File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, logFile),
                DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + message + " " + ex + Environment.NewLine);
        }
    }
}
