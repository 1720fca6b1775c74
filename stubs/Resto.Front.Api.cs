// Stand-in for iikoFront's plugin API (Resto.Front.Api): the host program is not rebuilt here.
// The host (the example, a test) sets PluginContext's log and operations; no licence is checked.
using System;
using System.IO;

namespace Resto.Front.Api
{
    public interface IFrontPlugin : IDisposable
    {
    }

    public static class PluginContext
    {
        public static PluginLog Log { get; set; } = new PluginLog(Console.Out);

        public static OperationService Operations { get; set; }
    }

    public class PluginLog
    {
        private readonly TextWriter writer;

        public PluginLog(TextWriter writer)
        {
            this.writer = writer;
        }

        public void Info(string message) => writer.WriteLine("INFO " + message);

        public void Warn(string message) => writer.WriteLine("WARN " + message);

        public void Error(string message) => writer.WriteLine("ERROR " + message);

        public void Error(string message, Exception exception) => Error(message + " " + exception);
    }

    public class OperationService
    {
        private readonly Terminal terminal;
        private readonly Restaurant restaurant;

        public OperationService(Terminal terminal, Restaurant restaurant)
        {
            this.terminal = terminal;
            this.restaurant = restaurant;
        }

        public Terminal GetHostTerminal() => terminal;

        public Restaurant GetHostRestaurant() => restaurant;
    }

    public class Terminal
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }

    public class Restaurant
    {
        public string Name { get; set; }
        public string DepartmentCode { get; set; }
    }
}

namespace Resto.Front.Api.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PluginLicenseModuleIdAttribute : Attribute
    {
        public PluginLicenseModuleIdAttribute(int moduleId)
        {
            ModuleId = moduleId;
        }

        public int ModuleId { get; }
    }
}
