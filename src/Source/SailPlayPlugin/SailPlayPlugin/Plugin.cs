/*
 * Writes Serilog information lines through the static Log when the SailPlay core starts and stops,
 * each tagged with PluginName from Plugin.Consts.
 */
using System;
using System.Collections.Generic;
using Serilog;
using static Plugin.Consts;

namespace SailPlayPlugin
{
    /// <summary>
    /// Ядро плагина SailPlay.
    /// </summary>
    public static class Plugin
    {
        /// <summary>
        /// Запускает ядро плагина.
        /// </summary>
        public static void Run(
            Stack<IDisposable> subscriptions,
            string projectName,
            string releaseType,
            string releaseVersion)
        {
            // Arguments fill the named holes in order, and Serilog renders string values in
            // quotes, so project iiko-sailplay appears as run project:"iiko-sailplay".
            Log.Information(
                "{PluginName} run project:{ProjectName}, version:{ReleaseVersion}, env:{ReleaseType}",
                PluginName,
                projectName,
                releaseVersion,
                releaseType);
        }

        /// <summary>
        /// Останавливает ядро плагина.
        /// </summary>
        public static void Stop()
        {
            Log.Information("{PluginName} stopped", PluginName);
        }
    }
}
