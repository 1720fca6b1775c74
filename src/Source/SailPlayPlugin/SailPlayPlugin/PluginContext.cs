using Serilog;
using static Plugin.Consts;

namespace SailPlayPlugin
{
    /// <summary>
    /// Контекст ядра плагина SailPlay.
    /// </summary>
    public static class PluginContext
    {
        /// <summary>
        /// Инициализирует ядро плагина.
        /// </summary>
        public static void Initialize()
        {
            // Only logs. It keeps no state, so calling it again just repeats the line.
            Log.Information("{PluginName} initialized", PluginName);
        }
    }
}
