/*
 * Greets the signed-in user by name under a title taken from the app's name and points to the
 * menu; BaseApp.usuarioLogado must be set when the page is built.
 */
using S4EMobile.Planos.Associado;
using Xamarin.Forms;

namespace S4EMobile.Associado.Pages
{
    /// <summary>
    /// Home page of the signed-in user.
    /// </summary>
    public class PagPrincipal : ContentPage
    {
        public PagPrincipal()
        {
            Title = BaseApp.configuracoes.aplicacao.nome;
            Content = new StackLayout
            {
                Padding = 30,
                Children =
                {
                    new Label { Text = "Olá, " + BaseApp.usuarioLogado.nome + "!", FontSize = 20, FontAttributes = FontAttributes.Bold },
                    new Label { Text = "Use o menu para ver sua carteira, seus dependentes, o token de atendimento e a cobertura." }
                }
            };
        }
    }
}
