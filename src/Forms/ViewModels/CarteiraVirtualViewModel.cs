/*
 * Loads one beneficiary's virtual card and exposes it as a swipeable collection of two items, the
 * front and then the back. CarregaDadosCarteira fetches the cards for a CPF, picks the dependent
 * by code, fills Carteira and replaces Items. PanPositionChangedCommand moves CurrentIndex through
 * those items in response to pan gestures.
 */
using Associado.EvroVan.Forms.Model;
using S4EMobile.Associado.Apis;
using S4EMobile.Associado.ViewModels;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Associado.EvroVan.Forms.ViewModels
{
    public class CarteiraVirtualViewModel : PageViewModel
    {
        private int _currentIndex;

        public ObservableCollection<object> items { get; set; }
        public ObservableCollection<object> Items
        {
            get => items;
            set
            {
                items = value;
                OnPropertyChanged(nameof(Items));
            }
        }

        public ICommand PanPositionChangedCommand { get; }
        /// <summary>
        /// While either flag is set, PanPositionChangedCommand ignores pans, so a gesture cannot
        /// change the index during an animation or a drag already in progress.
        /// </summary>
        public bool IsAutoAnimationRunning { get; set; }
        public bool IsUserInteractionRunning { get; set; }

        public int CurrentIndex
        {
            get => _currentIndex;
            set
            {
                _currentIndex = value;
                OnPropertyChanged(nameof(CurrentIndex));
            }
        }

        public Carteira carteira { get; set; }
        public Carteira Carteira
        {
            get { return carteira; }
            set { carteira = value; OnPropertyChanged(nameof(Carteira)); }
        }

        /// <summary>
        /// Used and restored within each load: the front item gets the current value (1078), the
        /// back gets the next one (1079), and the field ends back at 1078.
        /// </summary>
        private int _imageCount = 1078;

        public CarteiraVirtualViewModel() {

            // The parameter's text is parsed as a bool: true moves forward one item and false
            // moves back one. With two items and CurrentIndex 0, true gives 1; a second true gives
            // 2, which equals Count, so it is rejected.
            PanPositionChangedCommand = new Command(v =>
            {
                if (IsAutoAnimationRunning || IsUserInteractionRunning) return;

                var tmp = CurrentIndex + (bool.Parse(v.ToString()) ? 1 : -1);

                // The new index must lie within the items: from 0 up to Count - 1.
                if (tmp < 0 || tmp >= Items.Count) return;

                CurrentIndex = tmp;
            });
        }

        public async Task CarregaDadosCarteira(int idDependente, string cpf = "")
        {
            try
            {
                ExibirCaixaProcessamento();

                APICarteira apiCarteira = new APICarteira();
                APIDependente apiDependente = new APIDependente();

                var response = await apiCarteira.Carteira(cpf);

                // Both lookups take the first holder entry whose dependents include idDependente.
                // If no entry matches, empresa and titular stay null.
                var empresa = response.dados.Where(x => x.dependentes.Select(y => y.codigoDependente).Contains(idDependente)).Select(j => j.nomeFantasiaDaEmpresa).FirstOrDefault();
                var titular = response.dados.Where(x => x.dependentes.Select(y => y.codigoDependente).Contains(idDependente)).Select(j => j.nome).FirstOrDefault();

                // Flattens the dependents of every entry and keeps the first one with the
                // requested code, so Carteira is null when nothing matches. Only the birth date is
                // nullable here, and a missing date gives a null DataNascimento.
                Carteira = response.dados.SelectMany(x => x.dependentes).Where(x => x.codigoDependente == idDependente)
                    .Select(y => new Carteira()
                    {
                        Nome = y.nomeDependente,
                        DataNascimento = y.dataNascimento?.ToString("dd/MM/yyyy"),
                        Matricula = y.numeroCarteira,
                        Empresa = empresa,
                        NomeTitular = titular,
                        Adesao = y.dataAssinaturaContrato.ToString("dd/MM/yyyy"),
                        Plano = y.NomeANS,
                        CNS = y.numeroCns,
                        DepId = y.codigoDependente.ToString(),
                        CPF = y.numeroCpfDependente,
                        Abrangencia = y.abrangencia
                    }).FirstOrDefault();

                ObservableCollection<object> dados = new ObservableCollection<object>();

                dados.Add(new
                {
                    Source = "carteira_frente",
                    Conteudo = _imageCount++,
                    Title = "",
                    Frente = true,
                    Verso = false
                });

                // The back item carries the Carteira object itself as Title, so the card fields
                // bind through this item.
                dados.Add(new
                {
                    Source = "carteira_verso",
                    Conteudo = _imageCount--,
                    Title = Carteira,
                    Frente = false,
                    Verso = true
                });

                Items = dados;
            }
            catch (Exception erro)
            {
                // On any failure the alert is shown and the page is popped, which leaves the card
                // screen.
                await pagina.DisplayAlert("Erro", erro.Message, "Ok");
                await pagina.Navigation.PopAsync();
            }
            finally
            {
                OcultarCaixaProcessamento();
            }
        }
    }
}
