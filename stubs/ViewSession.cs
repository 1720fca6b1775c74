// Stand-in for Awesome.Iiko.ViewSession: the plug-in's iikoFront views don't run outside iikoFront.
namespace Awesome.Iiko.ViewSession
{
    public static class ViewSession
    {
        public static void Initialize()
        {
        }

        public static void Shutdown()
        {
        }
    }
}
