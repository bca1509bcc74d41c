using System;
using System.IO;

namespace ErrorLogging
{
    public enum ErrorType
    {
        Error
    }

    /// <summary>
    /// One entry of the error log, stamped with the time it was made.
    /// </summary>
    public class ErrorLog
    {
        public ErrorLog(string message, string? stackTrace, ErrorType type)
        {
            Message = message;
            StackTrace = stackTrace;
            Type = type;
        }

        public DateTime Time { get; } = DateTime.Now;

        public string Message { get; }

        public string? StackTrace { get; }

        public ErrorType Type { get; }
    }

    /// <summary>
    /// Appends error entries to ErrorLog.txt in the application's base directory.
    /// </summary>
    public class ErrorLogHandler
    {
        public static ErrorLogHandler Instance { get; } = new ErrorLogHandler();

        public void AddErrorLog(ErrorLog log)
        {
            File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ErrorLog.txt"), $"{log.Time:yyyy-MM-dd HH:mm:ss} {log.Type}: {log.Message}{Environment.NewLine}{log.StackTrace}{Environment.NewLine}");
        }
    }
}
