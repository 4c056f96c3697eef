/*
 * Tests the first screens against the shared test server. It checks the start page and the menu
 * the app holds, the login alerts, and the forgotten-password flow that issues a provisional
 * password and forces a change. It also covers signing in to the master page, signing out, and the
 * validation messages of the forgotten-password popup. Each test opens the app, then taps labelled
 * controls and sets entry texts, checking the alert or page that follows. The server keeps its
 * state in memory, so the password change made in SenhaTests affects its later steps.
 */
using System;
using System.Linq;
using Aparelho;
using Associado.EvroVan.Forms.Pages;
using S4EMobile.Associado.Pages;
using S4EMobile.Planos.Associado;
using Xamarin.Forms;
using Xunit;
using static Associado.EvroVan.Tests.Telas;

namespace Associado.EvroVan.Tests
{
    public class InicioTests : IClassFixture<Servidor>
    {
        private readonly Servidor servidor;
        public InicioTests(Servidor servidor) => this.servidor = servidor;

        [Fact]
        public void AppMostraInicioComMenuDoOperador()
        {
            var app = Abrir(servidor);

            Assert.IsType<NavigationPage>(app.MainPage);
            // With no signed-in user, the start page sits inside a NavigationPage.
            Assert.Contains("EvroVan Associado", Textos(Assert.IsType<PagInicial>(Atual)));
            var menu = BaseApp.configuracoes.aplicacao.menu.itens;
            Assert.Equal("Incluir / Editar Dependente", menu.Single(i => i.Tipo == typeof(PagUsuarios)).Titulo);
            Assert.Equal(AcoesDependente.editarDependente, menu.Single(i => i.Titulo == "Carteira Virtual").Acao);

            Tocar("CONHEÇA A EVROVAN");
            // The operator link opens in the browser rather than as a page, so the test checks the
            // address the phone recorded.
            Assert.Contains(new Uri("https://www.operadora.example/"), Telefone.Enderecos);
            Tocar("ENTRAR");
            Esperar<PagLogin>();
        }
    }

    public class SenhaTests : IClassFixture<Servidor>
    {
        private readonly Servidor servidor;
        public SenhaTests(Servidor servidor) => this.servidor = servidor;

        [Fact]
        public void EntrarEsqueciSenhaTrocarSenhaESair()
        {
            Abrir(servidor);
            Tocar("ENTRAR");
            var login = Esperar<PagLogin>();
            Tocar("ENTRAR");
            // An empty form is refused with the CPF alert.
            Alerta("Por favor, Informe o CPF!");
            var campos = Todos<Entry>(login).ToList();
            campos[0].Text = "98765432100";
            // Setting bare digits reads back masked, so the CPF field formats its text as it is
            // set.
            Assert.Equal("987.654.321-00", campos[0].Text);
            campos[1].Text = "errada";
            Tocar("ENTRAR");
            Alerta("CPF ou senha inválidos.");

            Tocar("Esqueci minha senha");
            var popup = Esperar<PagEsqueciMinhaSenha>();
            var dados = Todos<Entry>(popup).ToList();
            dados[0].Text = "Bruno";
            dados[1].Text = "98765432100";
            // The birth date is typed as eight digits: day, month, then year.
            dados[2].Text = "20072005";
            Tocar("GERAR NOVA SENHA");
            var troca = Esperar<PagTrocarSenha>();
            // The server sets the provisional password to the first letter of the first name plus
            // the first three CPF digits, so "Bruno" and 98765432100 give B987.
            Assert.Contains("Sua senha provisória é B987", Textos(troca));
            var senhas = Todos<Entry>(troca).ToList();
            senhas[0].Text = senhas[1].Text = "nova123";
            Tocar("ALTERAR SENHA");
            Alerta("Senha alterada com sucesso.");
            Esperar<PagInicial>();

            // The new password now signs in, and this user lands on the master page with a flyout
            // menu.
            var menu = Entrar(servidor, "98765432100", "nova123");
            Assert.IsType<PagMaster>(menu);
            Assert.Contains("Olá, Bruno Souza!", Textos(Esperar<PagPrincipal>()));
            Assert.Contains("Bruno Souza", Textos(menu.Flyout));
            Todos<Button>(menu.Flyout).Single(b => b.Text == "Sair").SendClicked();
            Esperar<PagInicial>();
            // Sair clears the signed-in user and returns to the start page.
            Assert.Null(BaseApp.usuarioLogado);

            Tocar("ENTRAR");
            campos = Todos<Entry>(Esperar<PagLogin>()).ToList();
            campos[0].Text = "98765432100";
            campos[1].Text = "bruno1";
            Tocar("ENTRAR");
            // The original password was replaced on the server, so it now fails.
            Alerta("CPF ou senha inválidos.");
        }

        [Fact]
        public void EsqueciSenhaRecusaDadosIncompletosOuErrados()
        {
            Abrir(servidor);
            Tocar("ENTRAR");
            Esperar<PagLogin>();
            Tocar("Esqueci minha senha");
            var dados = Todos<Entry>(Esperar<PagEsqueciMinhaSenha>()).ToList();
            void Gerar(string alerta)
            {
                Tocar("GERAR NOVA SENHA");
                Alerta(alerta);
            }

            Gerar("O Campo 'primeiro nome' deve ser preenchido.");
            dados[0].Text = "Ana";
            Gerar("O Campo 'CPF' deve ser preenchido.");
            dados[1].Text = "12345678909";
            Gerar("O Campo 'data de nascimento' deve ser preenchido.");
            // 31021985 has the right shape but no such day exists, so it is rejected as an invalid
            // date.
            dados[2].Text = "31021985";
            Gerar("Data de nascimento inválida.");
            dados[2].Text = "06031985";
            // A valid date that is not Ana's birth date gets the generic message, and the popup
            // stays open.
            Gerar("Informações inválidas.");
            Assert.IsType<PagEsqueciMinhaSenha>(Atual);
        }
    }
}
