/*
 * Builds the visitor's start page from BaseApp.configuracoes: the app's name and description, a
 * button that opens the sign-in page and one that opens the operator's site in the device's
 * browser.
 */
using System;
using S4EMobile.Planos.Associado;
using Xamarin.Forms;

namespace S4EMobile.Associado.Pages
{
    /// <summary>
    /// Start page for a visitor: the app's name, sign-in and the operator's site.
    /// </summary>
    public class PagInicial : ContentPage
    {
        public PagInicial()
        {
            var configuracoes = BaseApp.configuracoes;
            NavigationPage.SetHasNavigationBar(this, false);

            var entrar = new Button { Text = "ENTRAR", Style = (Style)Application.Current.Resources["btnPadrao"] };
            // PushAsync needs this page to sit inside a NavigationPage; the pushed page comes from
            // BaseApp.Criar given the configured login type.
            entrar.Clicked += async (s, e) => await Navigation.PushAsync(BaseApp.Criar(configuracoes.paginaLogin));

            var conhecaNos = new Button { Text = configuracoes.conhecaoNos, BackgroundColor = Color.Transparent };
            // new Uri throws when site is not an absolute address.
            conhecaNos.Clicked += (s, e) => Device.OpenUri(new Uri(configuracoes.aplicacao.site));

            Content = new StackLayout
            {
                Padding = 30,
                Spacing = 20,
                VerticalOptions = LayoutOptions.Center,
                Children =
                {
                    new Label { Text = configuracoes.aplicacao.nome, FontSize = 24, FontAttributes = FontAttributes.Bold, HorizontalTextAlignment = TextAlignment.Center },
                    new Label { Text = configuracoes.aplicacao.descricao, HorizontalTextAlignment = TextAlignment.Center },
                    entrar,
                    conhecaNos
                }
            };
        }
    }
}
