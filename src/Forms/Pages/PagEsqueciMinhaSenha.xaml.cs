/*
 * Code-behind for a popup page that creates its view model, gives the view model a reference back
 * to the page, and binds the page to it.
 */
using Rg.Plugins.Popup.Pages;
using Associado.EvroVan.Forms.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Associado.EvroVan.Forms.Pages {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PagEsqueciMinhaSenha : PopupPage {
        readonly EsqueciMinhaSenhaViewModel paginaViewModel;

        public PagEsqueciMinhaSenha()
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");

            // The view model receives this page through pagina before becoming the binding
            // context.
            paginaViewModel = new EsqueciMinhaSenhaViewModel
            {
                pagina = this
            };
            BindingContext = paginaViewModel;
        }
    }
}
