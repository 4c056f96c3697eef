/*
 * Builds the signed-in user's flyout from the configured menu: selecting an entry replaces the
 * Detail with a fresh navigation stack rooted at that entry's page, and Sair clears the user and
 * calls inicializar on the running BaseApp. BaseApp.usuarioLogado must be set before this page is
 * built, since the header reads its name.
 */
using S4EMobile.Core.Configuracao;
using S4EMobile.Planos.Associado;
using Xamarin.Forms;

namespace S4EMobile.Associado.Pages
{
    /// <summary>
    /// The signed-in user's menu: a header with their name, the menu entries, and "Sair" in the
    /// footer; the chosen entry's page is shown beside it.
    /// </summary>
    public class PagMaster : FlyoutPage
    {
        public PagMaster()
        {
            var menu = BaseApp.configuracoes.aplicacao.menu;

            var itens = new ListView
            {
                ItemsSource = menu.itens,
                ItemTemplate = new DataTemplate(() =>
                {
                    var celula = new TextCell { TextColor = Color.FromHex(menu.textoCor) };
                    celula.SetBinding(TextCell.TextProperty, nameof(ItemMenu.Titulo));
                    return celula;
                })
            };
            itens.ItemSelected += (s, e) =>
            {
                if (e.SelectedItem is ItemMenu item)
                {
                    // Entries with an Acao get the overload that takes it, such as a beneficiaries
                    // page opened for CarteiraVirtual; the new NavigationPage drops whatever was
                    // pushed on the previous Detail.
                    Detail = new NavigationPage(item.Acao == null ? BaseApp.Criar(item.Tipo) : BaseApp.Criar(item.Tipo, item.Acao.Value));
                    IsPresented = false;
                    // Clearing the selection lets the same entry be chosen again; it raises
                    // ItemSelected with a null item, which the type check above skips.
                    itens.SelectedItem = null;
                }
            };

            var sair = new Button { Text = "Sair", TextColor = Color.FromHex(menu.rodapeTextoCor), BackgroundColor = Color.Transparent };
            sair.Clicked += (s, e) =>
            {
                BaseApp.usuarioLogado = null;
                ((BaseApp)Application.Current).inicializar();
            };

            Flyout = new ContentPage
            {
                Title = "Menu",
                Content = new StackLayout
                {
                    Children =
                    {
                        new StackLayout
                        {
                            Padding = 20,
                            BackgroundColor = Color.FromHex(menu.usuarioFundoCor),
                            Children = { new Label { Text = BaseApp.usuarioLogado.nome, TextColor = Color.FromHex(menu.usuarioTextoCor), FontAttributes = FontAttributes.Bold } }
                        },
                        itens,
                        sair
                    }
                }
            };
            // Until an entry is chosen, the Detail shows the configured home page.
            Detail = new NavigationPage(BaseApp.Criar(BaseApp.configuracoes.paginaPrincipal));
        }
    }
}
