/*
 * Checks that CPF and password were typed, then asks the service to authenticate them. On success
 * the returned user becomes BaseApp.usuarioLogado, whose session token API.Enviar adds to later
 * calls, and inicializar is called on the running BaseApp. A refusal is shown as an alert with the
 * service's message. The forgot-password button opens the configured page as a popup.
 */
using System;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using S4EMobile.Associado.Apis;
using S4EMobile.Core.Behaviors;
using S4EMobile.Core.Controls;
using S4EMobile.Planos.Associado;
using Xamarin.Forms;

namespace S4EMobile.Associado.Pages
{
    /// <summary>
    /// Sign-in with CPF and password; the signed-in user gets the app's menu.
    /// </summary>
    public class PagLogin : ContentPage
    {
        private readonly S4EEntry cpf;
        private readonly S4EEntry senha;

        public PagLogin()
        {
            Title = "Entrar";
            cpf = new S4EEntry { Placeholder = "000.000.000-00", Keyboard = Keyboard.Numeric };
            // The mask keeps letters and digits only, so the CPF reaches the service formatted,
            // e.g. typing 12345678909 gives 123.456.789-09.
            cpf.Behaviors.Add(new S4EMaskedBehavior { Mask = "XXX.XXX.XXX-XX" });
            senha = new S4EEntry { Placeholder = "Senha", IsPassword = true };

            var entrar = new Button { Text = "ENTRAR", Style = (Style)Application.Current.Resources["btnPadrao"] };
            entrar.Clicked += Entrar_Clicked;

            var esqueci = new Button { Text = "Esqueci minha senha", BackgroundColor = Color.Transparent };
            esqueci.Clicked += async (s, e) =>
                await PopupNavigation.Instance.PushAsync((PopupPage)BaseApp.Criar(BaseApp.configuracoes.pagEsqueciMinhaSenha));

            Content = new StackLayout
            {
                Padding = 30,
                Children =
                {
                    new Label { Text = "CPF:", FontAttributes = FontAttributes.Bold },
                    cpf,
                    new Label { Text = "SENHA:", FontAttributes = FontAttributes.Bold },
                    senha,
                    entrar,
                    esqueci
                }
            };
        }

        private async void Entrar_Clicked(object sender, EventArgs e)
        {
            // IsNullOrWhiteSpace treats a CPF made only of spaces as missing.
            if (string.IsNullOrWhiteSpace(cpf.Text))
            {
                await DisplayAlert("Atenção", "Por favor, Informe o CPF!", "OK");
                return;
            }
            if (string.IsNullOrWhiteSpace(senha.Text))
            {
                await DisplayAlert("Atenção", "Por favor, Informe a senha!", "OK");
                return;
            }
            try
            {
                IsBusy = true;
                // If Autenticar throws, usuarioLogado keeps its value and inicializar is skipped;
                // the finally clears the busy indicator either way.
                BaseApp.usuarioLogado = await new APIAutenticacao().Autenticar(cpf.Text, senha.Text);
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
