/*
 * Checks what EntryPoint writes to the host log on start and stop, with and without a restaurant,
 * and which prefix IikoSink gives each Serilog level. Each test first repoints the static
 * PluginContext at a fresh StringWriter, because that shared state carries over between tests.
 */
using System;
using System.IO;
using Plugin;
using Plugin.Extensions;
using Resto.Front.Api;
using Sentry;
using Serilog;
using Serilog.Events;
using Xunit;

namespace Tests
{
    public class EntryPointTests
    {
        /// <summary>
        /// Dispose is expected to end the log with exactly this line.
        /// </summary>
        private static readonly string Stopped = "INFO Plugin stopped." + Environment.NewLine;

        private static StringWriter Host(Restaurant restaurant)
        {
            var log = new StringWriter();
            PluginContext.Log = new PluginLog(log);
            PluginContext.Operations = new OperationService(
                new Terminal { Id = Guid.NewGuid(), Name = "Bar 2" },
                restaurant);
            return log;
        }

        [Fact]
        public void StartsAndStops()
        {
            var log = Host(new Restaurant { Name = "Cafe", DepartmentCode = "D-7" });

            var plugin = new EntryPoint();

            // The quotes come from Serilog's rendering of string properties.
            Assert.Contains("INFO \"SailPlayPlugin\" run project:\"iiko-sailplay\"", log.ToString());
            Assert.Contains("WARN Start project:\"iiko-sailplay\", version:\"9.4.16\", env:\"dev\"", log.ToString());
            // A non-empty last event id shows that starting sent an event through Sentry.
            Assert.NotEqual(SentryId.Empty, SentrySdk.LastEventId);

            plugin.Dispose();

            Assert.Contains("INFO \"SailPlayPlugin\" stopped", log.ToString());
            Assert.EndsWith(Stopped, log.ToString());
        }

        [Fact]
        public void StartFailureIsLoggedAndStopStillEnds()
        {
            // Without a restaurant, starting is expected to fail and log that failure first, as an
            // ERROR line.
            var log = Host(null);

            var plugin = new EntryPoint();

            Assert.StartsWith("ERROR ", log.ToString());

            plugin.Dispose();

            Assert.EndsWith(Stopped, log.ToString());
        }

        [Theory]
        [InlineData(LogEventLevel.Error, true, "ERROR")]
        [InlineData(LogEventLevel.Error, false, "ERROR")]
        [InlineData(LogEventLevel.Information, false, "INFO")]
        [InlineData(LogEventLevel.Warning, false, "WARN")]
        [InlineData(LogEventLevel.Fatal, false, "ERROR")]
        public void IikoSinkWritesByLevel(LogEventLevel level, bool withException, string expected)
        {
            var log = Host(null);

            using (var logger = new LoggerConfiguration().WriteTo.IikoSink().CreateLogger())
            {
                logger.Write(level, withException ? new InvalidOperationException("boom") : null, "Order {Number}", 7);
            }

            // Fatal gets the ERROR prefix, and the integer 7 renders unquoted as "Order 7".
            Assert.StartsWith(expected + " Order 7", log.ToString());
            // The exception text appears exactly when an exception was logged.
            Assert.Equal(withException, log.ToString().Contains("boom"));
        }
    }
}
