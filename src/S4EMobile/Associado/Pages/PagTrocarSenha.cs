/*
 * Changes the password of the given login: the new password is typed twice, checked on the device,
 * then sent with the current one to the authentication service. On success the user is cleared and
 * inicializar is called on the running BaseApp; a refusal is shown with the service's message and
 * the page stays open.
 */
using System;
using S4EMobile.Associado.Apis;
using S4EMobile.Core.Controls;
using S4EMobile.Planos.Associado;
using Xamarin.Forms;

namespace S4EMobile.Associado.Pages
{
    /// <summary>
    /// Sets a new password in place of the current (here the temporary) one, then goes back to the
    /// start page.
    /// </summary>
    public class PagTrocarSenha : ContentPage
    {
        private readonly string login;
        /// <summary>
        /// Kept from the constructor and sent as the current password; with exibirSenhaAtual it is
        /// also shown in the first label.
        /// </summary>
        private readonly string senhaAtual;
        private readonly S4EEntry novaSenha = new S4EEntry { Placeholder = "Nova senha", IsPassword = true };
        private readonly S4EEntry confirmacao = new S4EEntry { Placeholder = "Confirme a nova senha", IsPassword = true };

        public PagTrocarSenha(string login, string senhaAtual, bool exibirSenhaAtual, bool voltarAoInicio)
        {
            this.login = login;
            this.senhaAtual = senhaAtual;
            Title = "Trocar Senha";

            var alterar = new Button { Text = "ALTERAR SENHA", Style = (Style)Application.Current.Resources["btnPadrao"] };
            alterar.Clicked += Alterar_Clicked;

            Content = new StackLayout
            {
                Padding = 30,
                Children =
                {
                    new Label { Text = "Sua senha provisória é " + senhaAtual, IsVisible = exibirSenhaAtual, FontAttributes = FontAttributes.Bold },
                    new Label { Text = "NOVA SENHA:" },
                    novaSenha,
                    new Label { Text = "CONFIRME A NOVA SENHA:" },
                    confirmacao,
                    alterar
                }
            };
        }

        private async void Alterar_Clicked(object sender, EventArgs e)
        {
            // IsNullOrEmpty rejects an empty field but lets a password of spaces through.
            if (string.IsNullOrEmpty(novaSenha.Text))
            {
                await DisplayAlert("Atenção", "Por favor, Informe a nova senha!", "OK");
                return;
            }
            // The comparison is ordinal, so a confirmation differing only in case, such as Abc
            // against abc, is refused.
            if (novaSenha.Text != confirmacao.Text)
            {
                await DisplayAlert("Atenção", "A confirmação não confere com a nova senha!", "OK");
                return;
            }
            try
            {
                IsBusy = true;
                // A refusal arrives as the exception Enviar throws, so reaching the next line
                // means the service answered with a success status.
                await new APIAutenticacao().TrocarSenha(login, senhaAtual, novaSenha.Text);
                await DisplayAlert("Sucesso", "Senha alterada com sucesso.", "OK");
                BaseApp.usuarioLogado = null;
                ((BaseApp)Application.Current).inicializar();
            }
            catch (Exception erro)
            {
                await DisplayAlert("Erro", erro.Message, "OK");
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
