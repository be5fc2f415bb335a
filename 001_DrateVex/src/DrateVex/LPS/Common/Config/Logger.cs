using System;
using System.Diagnostics;
using log4net;
using log4net.Config;

namespace DrateVex.LPS.Common.Config
{
    /// <summary>
    /// log4net for detailed errors and the event log, under a source named after AppInfo.Title,
    /// for what an administrator should see.
    /// </summary>
    public static class Logger
    {
        public static void ConfigureEvents()
        {
            if (!LogManager.GetRepository().Configured)
                BasicConfigurator.Configure();
            if (!EventLog.SourceExists(AppInfo.Title))
                EventLog.CreateEventSource(AppInfo.Title, "Application");
        }

        public static ILog GetLogger(Type type)
        {
            return LogManager.GetLogger(type);
        }

        public static void EventLogInfo(string message, int eventId)
        {
            EventLog.WriteEntry(AppInfo.Title, message, EventLogEntryType.Information, eventId);
        }

        public static void EventLogError(string message)
        {
            EventLog.WriteEntry(AppInfo.Title, message, EventLogEntryType.Error);
        }
    }
}
