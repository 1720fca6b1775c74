// Replacement for Sentry.Serilog (Sentry's Serilog sink): hands each log event on to the Sentry package.
using System;
using Sentry;
using Sentry.Serilog;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;

namespace Sentry.Serilog
{
    public class SentrySerilogOptions : SentryOptions
    {
        public LogEventLevel MinimumBreadcrumbLevel { get; set; } = LogEventLevel.Information;

        public LogEventLevel MinimumEventLevel { get; set; } = LogEventLevel.Error;
    }

    internal sealed class SentrySink : ILogEventSink, IDisposable
    {
        private readonly SentrySerilogOptions options;
        private readonly IDisposable sdk;

        public SentrySink(SentrySerilogOptions options, IDisposable sdk)
        {
            this.options = options;
            this.sdk = sdk;
        }

        public void Emit(LogEvent logEvent)
        {
            var message = logEvent.RenderMessage();
            var level = ToSentryLevel(logEvent.Level);

            if (logEvent.Level >= options.MinimumEventLevel)
            {
                SentrySdk.CaptureEvent(new SentryEvent(logEvent.Exception) { Message = message, Level = level });
            }

            if (logEvent.Level >= options.MinimumBreadcrumbLevel)
            {
                SentrySdk.AddBreadcrumb(message, level: (BreadcrumbLevel)Enum.Parse(typeof(BreadcrumbLevel), level.ToString()));
            }
        }

        public void Dispose() => sdk.Dispose();

        private static SentryLevel ToSentryLevel(LogEventLevel level)
        {
            switch (level)
            {
                case LogEventLevel.Fatal:
                    return SentryLevel.Fatal;
                case LogEventLevel.Error:
                    return SentryLevel.Error;
                case LogEventLevel.Warning:
                    return SentryLevel.Warning;
                case LogEventLevel.Information:
                    return SentryLevel.Info;
                default:
                    return SentryLevel.Debug;
            }
        }
    }
}

namespace Serilog
{
    public static class SentrySinkExtensions
    {
        public static LoggerConfiguration Sentry(
            this LoggerSinkConfiguration loggerConfiguration,
            Action<SentrySerilogOptions> configure)
        {
            var options = new SentrySerilogOptions();
            configure(options);

            return loggerConfiguration.Sink(new SentrySink(options, SentrySdk.Init(options)));
        }
    }
}
