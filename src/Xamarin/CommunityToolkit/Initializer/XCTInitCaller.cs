/*
 * Wraps the toolkit's static XCT.Init in an instance method call.
 */
namespace Xamarin.CommunityToolkit.Initializer
{
    using Xamarin.CommunityToolkit.Helpers;

    internal sealed class XCTInitCaller
    {
        public void CallInit() => XCT.Init();
    }
}
