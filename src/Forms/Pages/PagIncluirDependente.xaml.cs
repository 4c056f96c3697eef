/*
 * Collects a new dependent's data on a Xamarin.Forms page, validates it and passes an
 * IncluirDependente model to DependentesViewModel for submission. The constructor ties the view
 * model to the page, sets the action to Incluir and calls OnSelecionarPlano before binding. The
 * tap handlers fill sex, kinship, UF and birthplace through the view model's picker methods, and
 * the submit handler later reads those selections from the view model. Validation runs in a fixed
 * order and stops at the first failing field, showing an alert and focusing that field. Blur
 * handlers on the CPF and next-payment fields clear invalid input before submit.
 */
using S4EMobile.Associado.Pages;
using S4EMobile.Associado.ViewModels;
using S4EMobile.Planos.Associado;
using System;
using System.Linq;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using S4EMobile.Core.Models;

namespace Associado.EvroVan.Forms.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PagIncluirDependente : ContentPage
    {
        /// <summary>
        /// Created once per page; it keeps the selections made in the tap handlers, which
        /// Button_Clicked reads to build the model.
        /// </summary>
        DependentesViewModel dependentesViewModel;
        AcoesDependente acao = AcoesDependente.Incluir;

        public PagIncluirDependente()
        {
            InitializeComponent();
            dependentesViewModel = new DependentesViewModel();
            // pagina and Acao are assigned before OnSelecionarPlano runs, so that call already
            // sees this page and the Incluir action.
            dependentesViewModel.pagina = this;
            dependentesViewModel.Acao = acao;
            dependentesViewModel.OnSelecionarPlano();
            // The binding context is set last, after the view model is fully configured.
            BindingContext = dependentesViewModel;
        }

        void CPF_Unfocused(object sender, FocusEventArgs e)
        {
            // An empty CPF is not flagged here; the submit handler reports it as missing instead.
            if (string.IsNullOrEmpty(cpf.Text))
                return;

            if (!S4EMobile.Core.Utils.IsCpf(cpf.Text))
            {
                cpf.Text = string.Empty;
                // The alert is not awaited, so the field is already cleared when it appears.
                DisplayAlert("Atenção", "CPF Invalido", "OK");
            }
        }

        void Button_Clicked(object sender, System.EventArgs e)
        {

            // Starts as DateTime.MinValue and is replaced only by a successful parse below; a
            // failed parse returns before the value is used.
            DateTime nascimento = new DateTime();

            DateTime dataAssinatura = DateTime.Now;

            // Formatting the current time as "dd/MM/yyyy" and parsing it back drops the time of
            // day, so a time of 14:30 becomes 00:00 on the same day.
            dataAssinatura = DateTime.ParseExact(dataAssinatura.ToString("dd/MM/yyyy", CultureInfo.CreateSpecificCulture("pt-BR")), "dd/MM/yyyy", CultureInfo.CreateSpecificCulture("pt-BR"));

            if (string.IsNullOrEmpty(nome.Text))
            {
                DisplayAlert("Atenção", "Por favor, Informe o nome!", "OK");
                nome.Focus();
                return;
            }
            else if (dependentesViewModel.Parentesco == null)
            {
                DisplayAlert("Atenção", "Por favor, Informe o parentesco!", "OK");
                parentesco.Focus();
                return;
            }
            else if (string.IsNullOrEmpty(sexo.Text) || sexo.Text.Equals("--Selecione--", StringComparison.OrdinalIgnoreCase))
            {
                DisplayAlert("Atenção", "Por favor, Informe o sexo!", "OK");
                sexo.Focus();
                return;
            }
            else if (dependentesViewModel.Cidade == null)
            {
                DisplayAlert("Atenção", "Por favor, Informe a naturalidade!", "OK");
                naturalidade.Focus();
                return;
            }
            else if (string.IsNullOrEmpty(this.nascimento.Text))
            {
                DisplayAlert("Atenção", "Por favor, Informe a data de nascimento!", "OK");
                this.nascimento.Focus();
                return;
            }
            else
            {
                try
                {
                    // ParseExact throws on text that does not match dd/MM/yyyy or names an
                    // impossible day such as 31/02; the catch clears the field and stops.
                    nascimento = DateTime.ParseExact(this.nascimento.Text, "dd/MM/yyyy", CultureInfo.CreateSpecificCulture("pt-BR"));
                }
                catch
                {
                    this.nascimento.Text = string.Empty;
                    DisplayAlert("Atenção", "Data de nascimento invalida!", "OK");
                    this.nascimento.Focus();
                    return;
                }
            }

            if (string.IsNullOrEmpty(cpf.Text))
            {
                DisplayAlert("Atenção", "Por favor, Informe o cpf!", "OK");
                cpf.Focus();
                return;
            }
            else if (string.IsNullOrEmpty(nomeMae.Text))
            {
                DisplayAlert("Atenção", "Por favor, Informe o nome da mãe!", "OK");
                nomeMae.Focus();
                return;
            }
            else if (dependentesViewModel.Plano == null || dependentesViewModel.Plano.Count == 0)
            {
                DisplayAlert("Atenção", "Por favor, Informe o plano!", "OK");
                plano.Focus();
                return;
            }
            else if (string.IsNullOrEmpty(proximoPagamento.Text))
            {
                DisplayAlert("Atenção", "Por favor, Informe o próximo pagamento!", "OK");
                proximoPagamento.Focus();
                return;
            }

            // Prepending "01/" turns the month/year text into a full date, so "03/2025" parses as
            // 1 March 2025. This repeats the check in proximoPagamento_Unfocused, which clears bad
            // input on blur, so a bad value typed without leaving the field is caught here too.
            if (!DateTime.TryParseExact("01/" + this.proximoPagamento.Text, "dd/MM/yyyy", CultureInfo.CreateSpecificCulture("pt-BR"), DateTimeStyles.None, out DateTime dataPagamento))
            {
                this.proximoPagamento.Text = string.Empty;
                DisplayAlert("Atenção", "Data do próximo pagamento invalida!", "OK");
                proximoPagamento.Focus();
                return;
            }

            // mesAnoPrimeiroPagamento packs year and month into one integer: "03/2025" parses to 1
            // March 2025, formats as "2025-03", loses the dash and becomes 202503. numeroContrato
            // reuses the logged-in user's code as text.
            IncluirDependente model = new IncluirDependente
            {
                token = BaseApp.usuarioLogado.tokenSessao,
                tipoToken = 0,
                codigoDependente = 0,
                codigoAssociado = BaseApp.usuarioLogado.codigoUsuario.Value,
                cd_situacao = 16,
                carenciaAtendimento = 0,
                numeroContrato = BaseApp.usuarioLogado.codigoUsuario.ToString(),
                codigoVendedor = 0,
                codigoAdesionista = 0,
                nomeDependente = nome.Text,
                codigoGrauParentesco = dependentesViewModel.Parentesco.FirstOrDefault().Id,
                sexo = dependentesViewModel.Sexo.FirstOrDefault(),
                dataNascimento = nascimento,
                numeroCpfDependente = cpf.Text,
                nomeMaeDependente = nomeMae.Text,
                codigoPlano = dependentesViewModel.Plano.FirstOrDefault().Id,
                dataAssinaturaContrato = dataAssinatura,
                mesAnoPrimeiroPagamento = int.Parse(dataPagamento.ToString("yyyy-MM").Replace("-", string.Empty)),
                numeroCns = cns.Text,
                naturalidade = dependentesViewModel.Cidade.FirstOrDefault().Id,
                dataAdesaoAutomatica = true
            };

            // Sending the model and handling the result take place inside the view model.
            dependentesViewModel.OnIncluirDependente(model);
        }

        async void ProcurarSexo_Tapped(object sender, System.EventArgs e)
        {
            // The returned label only fills the field; Button_Clicked reads the choice from
            // dependentesViewModel.Sexo.
            sexo.Text = await dependentesViewModel.OnSelecionarSexo();
        }

        async void ProcurarParentesco_Tapped(object sender, System.EventArgs e)
        {
            parentesco.Text = await dependentesViewModel.OnSelecionarGrauParentesco();
        }

        async void ProcurarUF_Tapped(object sender, System.EventArgs e)
        {
            uf.Text = await dependentesViewModel.OnSelecionarUF();
            // A new UF invalidates the chosen city, so the text goes back to the placeholder and
            // Cidade to null.
            naturalidade.Text = "--Selecione--";
            dependentesViewModel.Cidade = null;
        }

        async void ProcurarNaturalidade_Tapped(object sender, System.EventArgs e)
        {
            // OnSelecionarCidades is reached only after a UF has been selected.
            if (dependentesViewModel.Uf == null)
            {
                await DisplayAlert("Atenção", "Por favor, Informe a Uf!", "OK");
                uf.Focus();
                return;
            }

            naturalidade.Text = await dependentesViewModel.OnSelecionarCidades();
        }

        void proximoPagamento_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                // The parsed value is discarded; only the exception matters. Empty text becomes
                // "01/", which also fails, so leaving the field empty shows the alert too.
                DateTime.ParseExact("01/" + this.proximoPagamento.Text, "dd/MM/yyyy", CultureInfo.CreateSpecificCulture("pt-BR"));
            }
            catch
            {
                this.proximoPagamento.Text = string.Empty;
                DisplayAlert("Atenção", "Data do próximo pagamento invalida!", "OK");
            }
        }
    }
}
