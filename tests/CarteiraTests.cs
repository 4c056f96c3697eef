/*
 * Drives the virtual-card screens against the shared test server: it signs in, opens the Carteira
 * Virtual menu entry and checks which page follows and what the card shows. The Carteira helper
 * waits for the card page and then for its CubeView to hold content, before checking the view
 * model's two items and the cardholder's name. The first test flips the card and back. The second
 * test signs in as three users to check whether each gets the list or their own card.
 */
using System.Linq;
using Associado.EvroVan.Forms.Pages;
using Associado.EvroVan.Forms.ViewModels;
using PanCardView;
using S4EMobile.Core.Models;
using Xamarin.Forms;
using Xunit;
using static Associado.EvroVan.Tests.Telas;

namespace Associado.EvroVan.Tests
{
    public class CarteiraTests : IClassFixture<Servidor>
    {
        private readonly Servidor servidor;
        public CarteiraTests(Servidor servidor) => this.servidor = servidor;

        private static PagCarteiraVirtual Carteira(string nome)
        {
            var pagina = Esperar<PagCarteiraVirtual>();
            // The card is built after an asynchronous load, so the helper polls until the cube
            // holds a view before reading the view model.
            Esperar(() => Todos<CubeView>(pagina).Single().Content != null);
            Assert.Equal(2, pagina.carteiraVirtualViewModel.Items.Count);
            Assert.Equal(nome, pagina.carteiraVirtualViewModel.Carteira.Nome);
            return pagina;
        }

        [Fact]
        public void TitularEscolheBeneficiarioEVeFrenteEVersoDaCarteira()
        {
            Entrar(servidor, "12345678909", "ana123");
            Menu("Carteira Virtual");
            Escolher<Dependente>(Lista(Esperar<PagDependentes>()), d => d.nome == "Bruno Souza");

            var pagina = Carteira("Bruno Souza");
            var cubo = Todos<CubeView>(pagina).Single();
            Assert.Equal("carteira_frente", ((FileImageSource)Todos<Image>(cubo).First().Source).File);
            // Tapping the page's single image button is expected to move the index from 0 to 1, so
            // the cube shows the back image with the card data.
            Todos<ImageButton>(pagina).Single().SendClicked();

            Assert.Equal(1, pagina.carteiraVirtualViewModel.CurrentIndex);
            Assert.Equal("carteira_verso", ((FileImageSource)Todos<Image>(cubo).First().Source).File);
            var verso = Textos(cubo).ToList();
            foreach (var dado in new[] { "Bruno Souza", "Transportes Avenida Ltda", "1002", "EVROVAN ENFERMARIA", "987.654.321-00",
                "01/10/2026", "20/07/2005", "700000000000002", "Grupo de municípios" })
                Assert.Contains(dado, verso);

            // Panning back returns to the front.
            pagina.carteiraVirtualViewModel.PanPositionChangedCommand.Execute("False");
            Assert.Equal("carteira_frente", ((FileImageSource)Todos<Image>(cubo).First().Source).File);
        }

        [Fact]
        public void ModoEdicaoLevaAListaOuAPropriaCarteira()
        {
            Entrar(servidor, "12345678909", "ana123");
            Menu("Carteira Virtual");
            // For this first user the entry opens the dependants list, with three beneficiaries,
            // instead of a card.
            Assert.Equal(3, Lista(Esperar<PagDependentes>()).ItemsSource.Cast<object>().Count());

            // A dependent who is not a responsible party gets their own card, not the list.
            Entrar(servidor, "98765432100", "bruno1");
            Menu("Carteira Virtual");
            Carteira("Bruno Souza");

            // A holder alone gets their own card.
            Entrar(servidor, "52998224725", "carlos1");
            Menu("Carteira Virtual");
            // The company name read from the card proves it was built from Carlos's own contract.
            Assert.Equal("Padaria Central ME", Carteira("Carlos Lima").carteiraVirtualViewModel.Carteira.Empresa);
        }
    }
}
