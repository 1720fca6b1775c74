using System;
using Plugin;
using Resto.Front.Api;

namespace Example
{
    /// <summary>
    /// Запуск плагина так, как его загружает iikoFront.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Аргументы: название терминала, название ресторана, код подразделения.
        /// </summary>
        public static void Main(string[] args)
        {
            // args[0] is required. The restaurant is null unless at least three arguments are
            // given, and the tests show that start then logs an error.
            PluginContext.Operations = new OperationService(
                new Terminal { Id = Guid.NewGuid(), Name = args[0] },
                args.Length > 2 ? new Restaurant { Name = args[1], DepartmentCode = args[2] } : null);

            // Disposing EntryPoint stops the plugin, so it runs until Enter is pressed.
            using (new EntryPoint())
            {
                Console.ReadLine();
            }
        }
    }
}
