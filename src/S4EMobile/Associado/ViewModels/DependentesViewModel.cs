/*
 * Serves the beneficiary pages: OnCarregarItens fills Itens from the service, and the OnSelecionar
 * methods feed the include-dependent form, each showing an action sheet and keeping the choice in
 * a one-entry list. pagina must be set before any command runs, because the alerts, sheets, busy
 * indicator and back navigation all go through it. The async void methods catch their own errors
 * and show them as alerts.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using S4EMobile.Associado.Apis;
using S4EMobile.Associado.Pages;
using S4EMobile.Core.Models;
using S4EMobile.Planos.Associado;
using Xamarin.Forms;

namespace S4EMobile.Associado.ViewModels
{
    /// <summary>
    /// The contract's beneficiaries for the list pages, and the pickers and submit of the
    /// include-dependent form.
    /// </summary>
    public class DependentesViewModel : PageViewModel
    {
        /// <summary>
        /// Returned to the form in place of a choice when the user cancels or nothing matches.
        /// </summary>
        private const string NaoSelecionado = "--Selecione--";

        public AcoesDependente Acao { get; set; }

        private ObservableCollection<Dependente> itens;
        public ObservableCollection<Dependente> Itens
        {
            get { return itens; }
            // Replacing the whole collection raises the change, so a bound list takes the new
            // items.
            set { itens = value; OnPropertyChanged(nameof(Itens)); }
        }

        /// <summary>
        /// True while OnCarregarItens runs and cleared in its finally even when loading fails.
        /// </summary>
        private bool atualizandoItens;
        public bool AtualizandoItens
        {
            get { return atualizandoItens; }
            set { atualizandoItens = value; OnPropertyChanged(nameof(AtualizandoItens)); }
        }

        public ICommand AtualizarItens { get; }
        public ICommand IncluirDependentePag { get; }

        // The form's choices: each list holds the chosen entry, or is null until one is chosen.
        public List<Item> Plano { get; set; }
        public List<string> Sexo { get; set; }
        public List<Item> Parentesco { get; set; }
        public List<Item> Uf { get; set; }
        public List<Item> Cidade { get; set; }

        public DependentesViewModel()
        {
            AtualizarItens = new Command(OnCarregarItens);
            IncluirDependentePag = new Command(OnIncluirDependentePag);
        }

        /// <summary>
        /// The base app has no include page of its own: an operator's view model opens theirs.
        /// </summary>
        public virtual void OnIncluirDependentePag() { }

        public virtual async void OnCarregarItens()
        {
            try
            {
                AtualizandoItens = true;
                ExibirCaixaProcessamento();
                // On failure Itens keeps its previous collection and only the alert shows.
                Itens = new ObservableCollection<Dependente>(await new APIAutenticacao().recuperarDependentes());
            }
            catch (Exception erro)
            {
                await pagina.DisplayAlert("Erro", erro.Message, "OK");
            }
            finally
            {
                AtualizandoItens = false;
                OcultarCaixaProcessamento();
            }
        }

        public async void OnSelecionarPlano()
        {
            try
            {
                // Plano receives the whole list the service returns, with no sheet shown.
                Plano = await new APIDependente().Plano();
            }
            catch (Exception erro)
            {
                await pagina.DisplayAlert("Erro", erro.Message, "OK");
            }
        }

        public async Task<string> OnSelecionarSexo()
        {
            var escolha = await pagina.DisplayActionSheet("Sexo", "Cancelar", null, "Masculino", "Feminino");
            // Only the two named answers count; Cancelar or a dismissed sheet gives null. Sexo
            // keeps the initial, e.g. Feminino is stored as F while the method returns Feminino
            // for the form to show.
            Sexo = escolha == "Masculino" || escolha == "Feminino" ? new List<string> { escolha.Substring(0, 1) } : null;
            return Sexo == null ? NaoSelecionado : escolha;
        }

        public async Task<string> OnSelecionarGrauParentesco()
        {
            Parentesco = await Selecionar("Parentesco", new APIDependente().GrausParentesco);
            return Texto(Parentesco);
        }

        public async Task<string> OnSelecionarUF()
        {
            Uf = await Selecionar("UF", new APIDependente().Ufs);
            return Texto(Uf);
        }

        /// <summary>
        /// The cities of the chosen state.
        /// </summary>
        public async Task<string> OnSelecionarCidades()
        {
            // Needs a state chosen through OnSelecionarUF first; the lambda runs inside
            // Selecionar's try, so a missing state ends in the error alert and a null Cidade.
            Cidade = await Selecionar("Naturalidade", () => new APIDependente().Cidades(Uf[0].Id));
            return Texto(Cidade);
        }

        /// <summary>
        /// Shows the service's list as an action sheet; the choice comes back as a one-entry list,
        /// a cancel as null.
        /// </summary>
        private async Task<List<Item>> Selecionar(string titulo, Func<Task<List<Item>>> carregar)
        {
            try
            {
                var lista = await carregar();
                // The sheet lists names only, so the choice is mapped back by name; with repeated
                // names the first match wins.
                var escolha = await pagina.DisplayActionSheet(titulo, "Cancelar", null, lista.Select(x => x.Nome).ToArray());
                var item = lista.FirstOrDefault(x => x.Nome == escolha);
                return item == null ? null : new List<Item> { item };
            }
            catch (Exception erro)
            {
                await pagina.DisplayAlert("Erro", erro.Message, "OK");
                return null;
            }
        }

        /// <summary>
        /// E.g. a one-entry list holding an item named SP gives SP, and null gives --Selecione--.
        /// </summary>
        private static string Texto(List<Item> escolha) => escolha == null ? NaoSelecionado : escolha[0].Nome;

        /// <summary>
        /// Sends the new dependent, shows the operator's welcome message and goes back.
        /// </summary>
        public async void OnIncluirDependente(IncluirDependente model)
        {
            try
            {
                ExibirCaixaProcessamento();
                // The returned bool is not read; only an exception, carrying the service's
                // message, stops the success alert and the return to the previous page.
                await new APIDependente().IncluirDependente(model);
                await pagina.DisplayAlert("Sucesso", BaseApp.configuracoes.Mensagem.InclusaoDependente, "OK");
                await pagina.Navigation.PopAsync();
            }
            catch (Exception erro)
            {
                await pagina.DisplayAlert("Atenção", erro.Message, "OK");
            }
            finally
            {
                // Runs after the pop too, on the page this view model serves.
                OcultarCaixaProcessamento();
            }
        }
    }
}
