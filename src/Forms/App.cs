/*
 * Builds this app's configuration, hands it to the shared base application, and adjusts the base's
 * menu before startup. configuracoesPadrao returns a new Configuracoes that names the pages,
 * service endpoints, colors and messages. The constructor passes it to the base, then renames the
 * user-management menu entry in the static configuracoes the base exposes. Only after that does it
 * call inicializar, so initialization runs with the renamed menu.
 */
using S4EMobile.Core.Configuracao;
using S4EMobile.Associado.Pages;
using System.Linq;
using Associado.EvroVan.Forms.Pages;

namespace Associado.EvroVan.Forms
{
    public class App : S4EMobile.Planos.Associado.BaseApp
    {
        public static int screenHeight;
        public static int screenWidth;
        /// <summary>
        /// The argument is evaluated before the base constructor runs, and the body below then
        /// works on the base's static configuracoes.
        /// </summary>
        public App() : base(configuracoesPadrao(), false) {
            var configuracoes = S4EMobile.Planos.Associado.BaseApp.configuracoes;
            // FindIndex returns -1 when no menu item has PagUsuarios as its type, and the rename
            // is then skipped.
            var i = configuracoes.aplicacao.menu.itens.FindIndex(obj => obj.Tipo == typeof(Pages.PagUsuarios));
            if (i >= 0) {
                configuracoes.aplicacao.menu.itens.ElementAt(i).Titulo = "Incluir / Editar Dependente";
                S4EMobile.Planos.Associado.BaseApp.configuracoes = configuracoes;
            }

            inicializar();
        }

        /// <summary>
        /// Declared with new, so it hides the base's static method of the same name instead of
        /// overriding it. Each call builds a fresh object.
        /// </summary>
        public static new Configuracoes configuracoesPadrao()
        {
            return new Configuracoes()
            {
                usarMasterPage = true,
                paginaMaster = typeof(PagMaster),
                paginaPrincipal = typeof(PagPrincipal),
                paginaInicial = typeof(PagInicial),
                paginaLogin = typeof(PagLogin),
                paginaCarteira = typeof(Pages.PagCarteiraVirtual),
                paginaDependentes = typeof(Pages.PagDependentes),
                pagEsqueciMinhaSenha = typeof(Pages.PagEsqueciMinhaSenha),
                pagUsuarios = typeof(Pages.PagUsuarios),
                webApi = "https://api.plano.example/mobile/UsuarioPlano.svc",
                webApp = "https://api.plano.example",
                webApiV2 = "https://api.plano.example/v2/api",
                webApiPlano = "https://api.plano.example",
                conhecaoNos = "CONHEÇA A EVROVAN",
                aplicacao = new Aplicacao()
                {
                    corPadrao = "#1a77bd",
                    descricao = "",
                    nome = "EvroVan Associado",
                    site = "https://www.operadora.example/",
                    menu = new Menu()
                    {
                        usuarioFundoCor = "#1a77bd",
                        usuarioTextoCor = "#ffffff",
                        textoCor = "#000000",
                        rodapeTextoCor = "#000000"
                    }
                },
                Mensagem = new Mensagem()
                {
                    InclusaoDependente = "Parabéns, a EvroVan está feliz em lhe receber!! Para sua segurança, entraremos em contato com você para confirmar seus dados e lhe dar boas vindas!!"
                },
                EditarOutroUsuario = false
            };
        }
    }
}
