/*
 * Starts and stops the plugin inside the front host. The constructor builds a Serilog logger that
 * writes to Sentry and to the host log, initializes the plugin context and the view session, and
 * then runs the plugin, handing it a shared stack of subscriptions. Dispose undoes this in
 * reverse: it stops the plugin, releases the stacked subscriptions newest first, shuts the view
 * session down and flushes the logger.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Awesome.Iiko.ViewSession;
using Plugin.Extensions;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using Serilog;
using static Plugin.Consts;

namespace Plugin
{
    /// <summary>
    /// Класс, который точка входа в плагин.
    /// </summary>
    [PluginLicenseModuleId(PluginLicenseModuleId)]
    public sealed class EntryPoint : IFrontPlugin
    {
        /// <summary>
        /// Handed to SailPlayPlugin.Plugin.Run, which can push disposables onto it; Dispose pops
        /// them, so the most recently added one is released first.
        /// </summary>
        private readonly Stack<IDisposable> subscriptions;

        /// <summary>
        /// Базовый конструктор.
        /// </summary>
        public EntryPoint()
        {
            subscriptions = new Stack<IDisposable>();

            // Any startup failure is caught and written to the host log, so the constructor never
            // throws to the host, but the steps after the failing one are skipped.
            try
            {
                // Runs first so that the later steps can log through Serilog.
                InitializeComponents();

                ViewSession.Initialize();

                SailPlayPlugin.Plugin.Run(
                    subscriptions,
                    ProjectName,
                    ReleaseType,
                    ReleaseVersion
                );

                // Logged at Warning because the Sentry sink turns only Warning and above into
                // events, so each start shows up there.
                Log.Warning(
                    "Start project:{ProjectName}, version:{ReleaseVersion}, env:{ReleaseType}",
                    ProjectName,
                    ReleaseVersion,
                    ReleaseType);
            }
            catch (Exception e)
            {
                PluginContext.Log.Error(e.Message, e);
            }
        }

        /// <summary>
        /// Метод инициализирует компоненты плагина.
        /// </summary>
        private void InitializeComponents()
        {
            InitializeLogger();

            SailPlayPlugin.PluginContext.Initialize();
        }

        private static void InitializeLogger()
        {
            // Information and above become Sentry breadcrumbs, Warning and above become Sentry
            // events, and every level also reaches the host log through IikoSink.
            Log.Logger = new LoggerConfiguration()
                .Enrich.WithProperty("ProjectName", ProjectName)
                .Enrich.WithProperty("SourceName", SourceName)
                .Enrich.WithProperty("ReleaseVersion", ReleaseVersion)
                .Enrich.WithProperty("ReleaseType", ReleaseType)
                .WriteTo.Sentry(item =>
                {
                    item.Dsn = SentryDsn;
                    item.SendDefaultPii = true;
                    item.StackTraceMode = Sentry.StackTraceMode.Enhanced;
                    item.MaxBreadcrumbs = 100;
                    item.Environment = ReleaseType;
                    item.Release = ReleaseVersion;

                    item.MinimumBreadcrumbLevel = Serilog.Events.LogEventLevel.Information;
                    item.MinimumEventLevel = Serilog.Events.LogEventLevel.Warning;

                    item.DefaultTags.Add("ProjectName", ProjectName);
                    item.DefaultTags.Add("SourceName", SourceName);
                    item.DefaultTags.Add("ReleaseVersion", ReleaseVersion);
                    item.DefaultTags.Add("ReleaseType", ReleaseType);

                    // Reads the host terminal and restaurant, so the host operations must already
                    // be available when the logger is built; if they throw, no logger is created.
                    AddIikoTags(item);
                })
                .WriteTo.IikoSink()
                .CreateLogger();
        }

        private static void AddIikoTags(Sentry.Serilog.SentrySerilogOptions item)
        {
            var terminal = PluginContext.Operations.GetHostTerminal();
            item.DefaultTags.Add("TerminalId", terminal.Id.ToString());
            item.DefaultTags.Add("TerminalName", terminal.Name);
            var restaurant = PluginContext.Operations.GetHostRestaurant();
            item.DefaultTags.Add("RestaurantName", restaurant.Name);
            item.DefaultTags.Add("DepartmentCode", restaurant.DepartmentCode);
        }

        /// <summary>
        /// Метод, вызывающийся при закрытии приложения.
        /// </summary>
        public void Dispose()
        {
            try
            {
                // Stop runs before the subscriptions are disposed; an InvalidComObjectException is
                // ignored and any other error is logged.
                SailPlayPlugin.Plugin.Stop();
            }
            catch (System.Runtime.InteropServices.InvalidComObjectException)
            {
                /* ignore */
            }
            catch (Exception e)
            {
                PluginContext.Log.Error(e.Message, e);
            }

            // Each disposal has its own try, so one failing subscription does not stop the rest
            // from being released.
            while (subscriptions.Any())
            {
                try
                {
                    subscriptions.Pop().Dispose();
                }
                catch (System.Runtime.InteropServices.InvalidComObjectException)
                {
                    /* ignore */
                }
                catch (Exception e)
                {
                    PluginContext.Log.Error(e.Message, e);
                }
            }

            try
            {
                ViewSession.Shutdown();
            }
            catch (Exception e)
            {
                PluginContext.Log.Error(e.Message, e);
            }

            // Flushes pending events, Sentry included, and closes the logger; the final message
            // therefore goes straight to the host log.
            Log.CloseAndFlush();

            PluginContext.Log.Info("Plugin stopped.");
        }
    }
}
