/*
 * Recovers a password by checking first name, CPF and birth date with the authentication service,
 * then moves to the password change screen. OnRecuperarSenha checks the fields in that order and
 * stops with an alert at the first blank one. It then parses the date, validates the user and
 * replaces the main page.
 */
using S4EMobile.Associado.Pages;
using S4EMobile.Associado.Apis;
using System;
using System.Text.RegularExpressions;
using System.Globalization;

namespace Associado.EvroVan.Forms.ViewModels
{
    public class EsqueciMinhaSenhaViewModel : S4EMobile.Associado.ViewModels.EsqueciMinhaSenhaViewModel
    {
        public bool ValidarDataNascimento
        {
            get { return validarDataNascimento; }
            set { validarDataNascimento = value; OnPropertyChanged(nameof(ValidarDataNascimento)); }
        }
        private bool validarDataNascimento = true;

        private string dataNascimento;
        public string DataNascimento
        {
            get { return dataNascimento; }
            set { dataNascimento = value; OnPropertyChanged(nameof(DataNascimento)); }
        }

        private string primeiroNome;
        public string PrimeiroNome
        {
            get { return primeiroNome; }
            set { primeiroNome = value; OnPropertyChanged(nameof(PrimeiroNome)); }
        }

        public override async void OnRecuperarSenha()
        {
            if (string.IsNullOrWhiteSpace(PrimeiroNome))
            {
                await pagina.DisplayAlert("Alerta", "O Campo 'primeiro nome' deve ser preenchido.", "Ok");
                return;
            }
            if (string.IsNullOrWhiteSpace(Login))
            {
                await pagina.DisplayAlert("Alerta", "O Campo 'CPF' deve ser preenchido.", "Ok");
                return;
            }
            if (string.IsNullOrWhiteSpace(DataNascimento))
            {
                await pagina.DisplayAlert("Alerta", "O Campo 'data de nascimento' deve ser preenchido.", "Ok");
                return;
            }
            try
            {
                ExibirCaixaProcessamento();
                APIAutenticacao api = new APIAutenticacao();
                DateTime dt;
                // Only the exact dd/MM/yyyy form is accepted, for example 05/03/1990. Any other
                // text raises the message that the catch displays.
                if(!DateTime.TryParseExact(dataNascimento, "dd/MM/yyyy", CultureInfo.CreateSpecificCulture("pt-BR"),DateTimeStyles.None, out dt))
                {
                    throw new Exception("Data de nascimento inválida.");
                }

                // The pattern removes everything except digits and commas, so 123.456.789-00
                // becomes 12345678900.
                if (await api.validarUsuario(Regex.Replace(Login,"[^0-9,]",""), dt,PrimeiroNome,""))
                {
                    // The second argument is the first letter of the name followed by the first
                    // three CPF digits: Maria with 123.456.789-00 gives M123. With fewer than
                    // three digits, Substring throws and the catch shows its message.
                    Xamarin.Forms.Application.Current.MainPage = new Xamarin.Forms.NavigationPage(new PagTrocarSenha(Login, PrimeiroNome.Substring(0,1) + Regex.Replace(Login, "[^0-9,]", "").Substring(0,3), true, true));
                    // Closes the topmost popup, with animation, after the main page has been
                    // replaced.
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
                }
                else
                {
                    throw new Exception("Informações inválidas.");
                }
            }
            catch (Exception erro)
            {
                await pagina.DisplayAlert("", erro.Message, "Ok");
            }
            finally
            {
                OcultarCaixaProcessamento();
            }
        }

    }
}
