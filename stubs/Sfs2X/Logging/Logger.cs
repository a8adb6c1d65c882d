// Stand-in for the SmartFox 2X client's logging: levels, and a logger that hands messages to the log listeners.
namespace Sfs2X.Logging
{
    using System;

    public enum LogLevel
    {
        DEBUG = 100,
        INFO = 200,
        WARN = 300,
        ERROR = 400
    }

    public class Logger
    {
        private readonly Action<LogLevel, string> output;

        internal Logger(Action<LogLevel, string> output) { this.output = output; }

        public LogLevel LoggingLevel { get; set; } = LogLevel.INFO;

        internal void Debug(string message) { Write(LogLevel.DEBUG, message); }
        internal void Info(string message) { Write(LogLevel.INFO, message); }
        internal void Warn(string message) { Write(LogLevel.WARN, message); }
        internal void Error(string message) { Write(LogLevel.ERROR, message); }

        private void Write(LogLevel level, string message)
        {
            if (level >= LoggingLevel) output(level, message);
        }
    }
}
