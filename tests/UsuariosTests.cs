/*
 * Drives the dependent form: it lists dependents, adds one and sees it on refresh, then submits an
 * empty form step by step to check that each submit reports only the first missing or invalid
 * field. Form rows are found by their label text, with the input as the row's second child and a
 * tap recognizer on the row that opens a choice sheet. The last test checks the CPF check-digit
 * rule and the input mask directly.
 */
using System.Globalization;
using System.Linq;
using Aparelho;
using Associado.EvroVan.Forms.Pages;
using S4EMobile.Associado.Pages;
using S4EMobile.Associado.ViewModels;
using S4EMobile.Core;
using S4EMobile.Core.Behaviors;
using S4EMobile.Core.Models;
using Xamarin.Forms;
using Xunit;
using static Associado.EvroVan.Tests.Telas;

namespace Associado.EvroVan.Tests
{
    public class UsuariosTests : IClassFixture<Servidor>
    {
        private readonly Servidor servidor;
        public UsuariosTests(Servidor servidor) => this.servidor = servidor;

        /// <summary>
        /// Opens the form from the first toolbar item.
        /// </summary>
        private static PagIncluirDependente NovoDependente(PagUsuarios usuarios)
        {
            ((IMenuItemController)usuarios.ToolbarItems[0]).Activate();
            var formulario = Esperar<PagIncluirDependente>();
            // Waits for the view model's plan to load so that later field checks don't race it.
            Esperar(() => ((DependentesViewModel)formulario.BindingContext).Plano != null);
            return formulario;
        }

        /// <summary>
        /// Picks the one StackLayout whose first child is a Label with exactly this text, and fails
        /// if none or several match.
        /// </summary>
        private static StackLayout Linha(Page formulario, string rotulo) =>
            Todos<StackLayout>(formulario).Single(l => l.Children.FirstOrDefault() is Label r && r.Text == rotulo);

        private static Entry Campo(Page formulario, string rotulo) => (Entry)Linha(formulario, rotulo).Children[1];

        private static void TocarLinha(Page formulario, string rotulo)
        {
            var linha = Linha(formulario, rotulo);
            ((TapGestureRecognizer)linha.GestureRecognizers[0]).SendTapped(linha);
        }

        /// <summary>Taps a picker row and answers its action sheet with the user's choice.</summary>
        private static void Selecionar(Page formulario, string rotulo, string escolha)
        {
            // The answer is queued before the tap so it is there when the sheet opens.
            Telefone.Escolhas.Enqueue(escolha);
            TocarLinha(formulario, rotulo);
            Esperar(() => Campo(formulario, rotulo).Text == escolha);
        }

        private static void SairDoCampo(Entry campo)
        {
            // Setting focus on and then off through the renderer-only key raises the unfocus
            // handling that runs the CPF and payment-date checks.
            campo.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
            campo.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
        }

        [Fact]
        public void IncluiDependenteQueAparecemNaListaDeUsuarios()
        {
            Entrar(servidor, "12345678909", "ana123");
            Menu("Incluir / Editar Dependente");
            var usuarios = Esperar<PagUsuarios>();
            var lista = Lista(usuarios);
            // The server starts with three dependents, all active.
            Assert.Equal(new[] { "Ativo", "Ativo", "Ativo" }, lista.ItemsSource.Cast<Dependente>().Select(d => d.NomeSituacaoHistorico));
            Escolher<Dependente>(lista, d => d.nome == "Clara Souza");
            Assert.Contains("Cônjuge", Textos(Esperar<PagDependente>()));
            // Goes back from the detail page to the list before adding a new dependent.
            usuarios.Navigation.PopAsync();

            var formulario = NovoDependente(Esperar<PagUsuarios>());
            Campo(formulario, "NOME:").Text = "Davi Souza";
            Selecionar(formulario, "PARENTESCO:", "Filho(a)");
            Selecionar(formulario, "SEXO:", "Masculino");
            Selecionar(formulario, "UF:", "SP");
            Selecionar(formulario, "NATURALIDADE:", "Campinas");
            Campo(formulario, "NASCIMENTO:").Text = "01022015";
            // Eight typed digits are masked as a date with slashes.
            Assert.Equal("01/02/2015", Campo(formulario, "NASCIMENTO:").Text);
            Campo(formulario, "CPF:").Text = "39053344705";
            SairDoCampo(Campo(formulario, "CPF:"));
            // Leaving the CPF field formats it with dots and a dash.
            Assert.Equal("390.533.447-05", Campo(formulario, "CPF:").Text);
            Campo(formulario, "NOME DA MÃE:").Text = "Ana Souza";
            // Six digits are masked as month/year.
            Campo(formulario, "PRÓXIMO PAGAMENTO:").Text = "012027";
            Assert.Equal("01/2027", Campo(formulario, "PRÓXIMO PAGAMENTO:").Text);
            Tocar("Concluir");
            Alerta("Parabéns, a EvroVan está feliz em lhe receber!!");
            Esperar<PagUsuarios>();

            ((IListViewController)lista).SendRefreshing();
            // After a pull-to-refresh, the new dependent shows up as awaiting review.
            Esperar(() => lista.ItemsSource.Cast<Dependente>().Any(d => d.nome == "Davi Souza" && d.NomeSituacaoHistorico == "Aguardando análise"));
        }

        [Fact]
        public void FormularioParaNaPrimeiraFalha()
        {
            Entrar(servidor, "12345678909", "ana123");
            Menu("Incluir / Editar Dependente");
            // A device whose date separator is not a slash.
            var cultura = CultureInfo.CurrentCulture;
            // The de-DE culture uses a dot as its date separator, so the slashed date entry is
            // tested under a culture that doesn't use slashes; the culture is restored at the end.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            var formulario = NovoDependente(Esperar<PagUsuarios>());
            void Concluir(string alerta)
            {
                Tocar("Concluir");
                Alerta(alerta);
            }

            // Each submit names only the first missing field, in form order: name, kinship, sex,
            // UF, naturality, birth date, CPF, mother's name, next payment.
            Concluir("Por favor, Informe o nome!");
            Campo(formulario, "NOME:").Text = "Davi Souza";
            Concluir("Por favor, Informe o parentesco!");
            Selecionar(formulario, "PARENTESCO:", "Filho(a)");
            Concluir("Por favor, Informe o sexo!");
            Selecionar(formulario, "SEXO:", "Masculino");
            // The naturality picker won't open before a UF is chosen.
            TocarLinha(formulario, "NATURALIDADE:");
            Alerta("Por favor, Informe a Uf!");
            Selecionar(formulario, "UF:", "RJ");
            Concluir("Por favor, Informe a naturalidade!");
            Selecionar(formulario, "NATURALIDADE:", "Niterói");
            Concluir("Por favor, Informe a data de nascimento!");
            // A 31st of February is rejected on submit, and the field is emptied.
            Campo(formulario, "NASCIMENTO:").Text = "31022015";
            Concluir("Data de nascimento invalida!");
            Assert.Equal("", Campo(formulario, "NASCIMENTO:").Text);
            Campo(formulario, "NASCIMENTO:").Text = "01022015";
            Campo(formulario, "CPF:").Text = "39053344706";
            // A wrong check digit is reported when leaving the field, and on submit the rejected
            // CPF counts as missing.
            SairDoCampo(Campo(formulario, "CPF:"));
            Alerta("CPF Invalido");
            Concluir("Por favor, Informe o cpf!");
            // This is the CPF used to sign in, so the form passes every local check and the server
            // turns it down.
            Campo(formulario, "CPF:").Text = "12345678909";
            Concluir("Por favor, Informe o nome da mãe!");
            Campo(formulario, "NOME DA MÃE:").Text = "Ana Souza";
            Concluir("Por favor, Informe o próximo pagamento!");
            Campo(formulario, "PRÓXIMO PAGAMENTO:").Text = "132027";
            // Month 13 is rejected when leaving the field.
            SairDoCampo(Campo(formulario, "PRÓXIMO PAGAMENTO:"));
            Alerta("Data do próximo pagamento invalida!");
            // The alerts are cleared because Alerta matches any earlier alert, and without this
            // the next wait would pass at once on the old message.
            Telefone.Alertas.Clear();
            Campo(formulario, "PRÓXIMO PAGAMENTO:").Text = "132027";
            Concluir("Data do próximo pagamento invalida!");
            Campo(formulario, "PRÓXIMO PAGAMENTO:").Text = "012027";
            Concluir("CPF já cadastrado.");
            // After the server refuses, the form stays open.
            Assert.Same(formulario, Atual);
            CultureInfo.CurrentCulture = cultura;
        }

        [Fact]
        public void CpfEMascara()
        {
            Abrir(servidor);
            Assert.True(Utils.IsCpf("390.533.447-05"));
            Assert.False(Utils.IsCpf("390.533.447-15"));
            // A wrong last check digit fails, as does a wrong second-to-last digit (line above), a
            // CPF with all digits equal, and a ten-digit number.
            Assert.False(Utils.IsCpf("390.533.447-06"));
            Assert.False(Utils.IsCpf("111.111.111-11"));
            Assert.False(Utils.IsCpf("3905334470"));

            var campo = new Entry();
            campo.Behaviors.Add(new S4EMaskedBehavior { Mask = "XXX.XXX.XXX-XX" });
            // The mask is applied while typing, so four digits become "390.5".
            campo.Text = "3905";
            Assert.Equal("390.5", campo.Text);
            // Input longer than the mask is cut to the mask's length.
            campo.Text = "390.533.447-0599";
            Assert.Equal("390.533.447-05", campo.Text);
        }
    }
}
