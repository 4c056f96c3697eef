// Stand-in for Xamarin.CommunityToolkit: the app only calls its initialisation, which needs nothing here.
namespace Xamarin.CommunityToolkit.Helpers
{
    public static class XCT
    {
        public static void Init() { }
    }
}
