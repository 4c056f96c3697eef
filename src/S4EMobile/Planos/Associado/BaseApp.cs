/*
 * Stores the operator's settings in a static field, then replaces the settings' menu items with
 * six fixed entries whose page types come from those same settings. It registers three named
 * styles in the application resources, two of them using the operator's default colour, and can
 * then pick the first page. The settings and the signed-in user are static, so one value is shared
 * by the whole app. inicializar reads usuarioLogado, so a signed-in start needs that field set
 * before the call. Every page is built by type through Criar.
 */
using System;
using System.Collections.Generic;
using S4EMobile.Associado.Pages;
using S4EMobile.Core.Configuracao;
using S4EMobile.Core.Models;
using Xamarin.Forms;

namespace S4EMobile.Planos.Associado
{
    /// <summary>
    /// The shared member app: keeps the operator's settings and the signed-in user, builds the
    /// menu and the styles the pages name, and shows the first page.
    /// </summary>
    public class BaseApp : Application
    {
        /// <summary>
        /// Static, so constructing a second BaseApp replaces the settings the first one stored.
        /// </summary>
        public static Configuracoes configuracoes;
        public static UsuarioLogado usuarioLogado;

        public BaseApp(Configuracoes configuracoes, bool inicializar)
        {
            BaseApp.configuracoes = configuracoes;
            // Overwrites any list the settings held. Four of the six entries open the same
            // dependants page type and differ only by Acao, so that page must branch on the action
            // it receives.
            configuracoes.aplicacao.menu.itens = new List<ItemMenu>
            {
                new ItemMenu { Titulo = "Início", Tipo = configuracoes.paginaPrincipal },
                new ItemMenu { Titulo = "Carteira Virtual", Tipo = configuracoes.paginaDependentes, Acao = AcoesDependente.editarDependente },
                new ItemMenu { Titulo = "Dependentes", Tipo = configuracoes.paginaDependentes, Acao = AcoesDependente.DetalheDependente },
                new ItemMenu { Titulo = "Usuários", Tipo = configuracoes.pagUsuarios },
                new ItemMenu { Titulo = "Token de Atendimento", Tipo = configuracoes.paginaDependentes, Acao = AcoesDependente.Boleto },
                new ItemMenu { Titulo = "Cobertura", Tipo = configuracoes.paginaDependentes, Acao = AcoesDependente.Cobertura }
            };

            // Parsed once so that the button background and the bold label text share the same
            // colour value.
            var corPadrao = Color.FromHex(configuracoes.aplicacao.corPadrao);
            // Styles are added by key to this instance's resource dictionary, which throws if a
            // key is already present, so each key can be added only once per app.
            Resources.Add("btnPadrao", new Style(typeof(Button))
            {
                Setters =
                {
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = corPadrao },
                    new Setter { Property = Button.TextColorProperty, Value = Color.White },
                    new Setter { Property = Button.CornerRadiusProperty, Value = 10 }
                }
            });
            Resources.Add("listViewCellLabel", new Style(typeof(Label))
            {
                Setters = { new Setter { Property = Label.FontSizeProperty, Value = 14.0 } }
            });
            Resources.Add("listViewCellLabelNegrito", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold },
                    new Setter { Property = Label.TextColorProperty, Value = corPadrao }
                }
            });

            // Passing false leaves MainPage unset, so the caller must call inicializar itself, for
            // example after setting usuarioLogado.
            if (inicializar)
                this.inicializar();
        }

        /// <summary>
        /// Shows the start page to a visitor, and the menu (or the home page) to a signed-in user.
        /// </summary>
        public void inicializar()
        {
            // Three cases. With no user, the start page is wrapped in a NavigationPage. A user
            // with usarMasterPage gets the master page set as is, not wrapped. Any other user gets
            // the home page inside a NavigationPage.
            if (usuarioLogado == null)
                MainPage = new NavigationPage(Criar(configuracoes.paginaInicial));
            else if (configuracoes.usarMasterPage)
                MainPage = Criar(configuracoes.paginaMaster);
            else
                MainPage = new NavigationPage(Criar(configuracoes.paginaPrincipal));
        }

        /// <summary>
        /// Activator picks the public constructor whose parameters match the arguments. A type with
        /// no such constructor throws MissingMethodException, and a type that is not a Page throws
        /// InvalidCastException.
        /// </summary>
        public static Page Criar(Type tipo, params object[] argumentos) => (Page)Activator.CreateInstance(tipo, argumentos);
    }
}
