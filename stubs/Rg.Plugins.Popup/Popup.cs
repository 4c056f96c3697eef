// Stand-in for Rg.Plugins.Popup: popup pages shown on a stack of their own, beside the app's
// navigation, as the real library's overlay is.
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage { }
}

namespace Rg.Plugins.Popup.Services
{
    using Rg.Plugins.Popup.Pages;

    public class PopupNavigation
    {
        public static PopupNavigation Instance { get; } = new PopupNavigation();

        private readonly List<PopupPage> pilha = new List<PopupPage>();

        public IReadOnlyList<PopupPage> PopupStack => pilha;

        public Task PushAsync(PopupPage page, bool animate = true)
        {
            // A pushed popup is on screen, so the platform is enabled for it (its alerts show).
            page.IsPlatformEnabled = true;
            pilha.Add(page);
            return Task.CompletedTask;
        }

        public Task PopAsync(bool animate = true)
        {
            if (pilha.Count > 0)
                pilha.RemoveAt(pilha.Count - 1);
            return Task.CompletedTask;
        }
    }
}
