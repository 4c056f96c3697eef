/*
 * Shows a service token and its expiry in two centred labels, filled by a fetch the constructor
 * starts without awaiting. Until that fetch returns, both labels are empty; if it fails, an alert
 * is shown and the labels stay empty.
 */
using System;
using S4EMobile.Associado.Apis;
using Xamarin.Forms;

namespace S4EMobile.Planos.Associado.Pages
{
    /// <summary>
    /// A service token for the beneficiary, issued by the operator, with its validity.
    /// </summary>
    public class PagTokenAtendimento : ContentPage
    {
        private readonly Label token = new Label { FontSize = 32, FontAttributes = FontAttributes.Bold, HorizontalTextAlignment = TextAlignment.Center };
        private readonly Label validade = new Label { HorizontalTextAlignment = TextAlignment.Center };

        public PagTokenAtendimento(int codigoDependente)
        {
            Title = "Token de Atendimento";
            Content = new StackLayout { Padding = 30, VerticalOptions = LayoutOptions.Center, Children = { token, validade } };
            Carregar(codigoDependente);
        }

        private async void Carregar(int codigoDependente)
        {
            try
            {
                IsBusy = true;
                var resposta = await new APIDependente().Token(codigoDependente);
                token.Text = resposta.token;
                // Day-first pattern on a 24-hour clock. The '/' and ':' in the pattern stand for
                // the current culture's date and time separators.
                validade.Text = "Válido até " + resposta.validade.ToString("dd/MM/yyyy HH:mm");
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
