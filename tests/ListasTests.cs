/*
 * Signs in as one account and visits three menu entries that all open the same beneficiary list
 * page, checking the dependent detail page, the care token page and the coverage page. Abrir is
 * the shared path: it opens a menu entry, waits for the list page, checks its title, then picks a
 * beneficiary by name.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Associado.EvroVan.Forms.Pages;
using S4EMobile.Associado.Pages;
using S4EMobile.Core.Models;
using S4EMobile.Planos.Associado.Pages;
using Xamarin.Forms;
using Xunit;
using static Associado.EvroVan.Tests.Telas;

namespace Associado.EvroVan.Tests
{
    public class ListasTests : IClassFixture<Servidor>
    {
        private readonly Servidor servidor;
        public ListasTests(Servidor servidor) => this.servidor = servidor;

        private static void Abrir(string menu, string titulo, string nome)
        {
            Menu(menu);
            var pagina = Esperar<PagDependentes>();
            Assert.Equal(titulo, pagina.Title);
            Escolher<Dependente>(Lista(pagina), d => d.nome == nome);
        }

        [Fact]
        public void DependentesTokenECoberturaAbremAPaginaDoBeneficiario()
        {
            Entrar(servidor, "12345678909", "ana123");

            Abrir("Dependentes", "Usuários", "Clara Souza");
            var dependente = Textos(Esperar<PagDependente>()).ToList();
            // The first four texts on the detail page are skipped, and the rest must be exactly
            // these four in order.
            Assert.Equal(new[] { "Clara Souza", "111.444.777-35", "Cônjuge", "Ativo" }, dependente.Skip(4));

            Abrir("Token de Atendimento", "Token de Atendimento", "Ana Souza");
            var token = Esperar<PagTokenAtendimento>();
            // Polls until the token page shows a six-digit code, since the code arrives after the
            // page is already current.
            Esperar(() => Textos(token).Any(t => Regex.IsMatch(t, @"^\d{6}$")));
            // The validity date must be tomorrow's date in dd/MM/yyyy, so the token is expected to
            // last one day from now.
            Assert.Contains(Textos(token), t => t.StartsWith("Válido até " + DateTime.Now.AddDays(1).ToString("dd/MM/yyyy")));

            Abrir("Cobertura", "Cobertura", "Bruno Souza");
            var lista = Lista(Esperar<PagCobertura>());
            var assinatura = new DateTime(2026, 10, 1);
            // A group reads "Liberado" once the signing date plus its waiting days is today or
            // earlier; otherwise it shows that release date. For example, Situacao(30) on any day
            // before the thirtieth gives that thirtieth day formatted as dd/MM/yyyy.
            string Situacao(int dias) => assinatura.AddDays(dias) <= DateTime.Today ? "Liberado" : assinatura.AddDays(dias).ToString("dd/MM/yyyy");
            Assert.Equal(new[] { ("Urgência e emergência", Situacao(1)), ("Consultas", Situacao(30)), ("Exames", Situacao(90)), ("Internações", Situacao(180)), ("Parto", Situacao(300)) },
                lista.ItemsSource.Cast<GrupoCobertura>().Select(g => (g.grupo, g.Situacao)));
        }
    }
}
