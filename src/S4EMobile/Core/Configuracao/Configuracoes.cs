using System;
using System.Collections.Generic;
using S4EMobile.Associado.Pages;

namespace S4EMobile.Core.Configuracao
{
    /// <summary>
    /// What an operator's app hands to the base app: its page types, service addresses, colours
    /// and texts.
    /// </summary>
    public class Configuracoes
    {
        public bool usarMasterPage { get; set; }
        public Type paginaMaster { get; set; }
        public Type paginaPrincipal { get; set; }
        public Type paginaInicial { get; set; }
        public Type paginaLogin { get; set; }
        public Type paginaCarteira { get; set; }
        public Type paginaDependentes { get; set; }
        public Type pagEsqueciMinhaSenha { get; set; }
        public Type pagUsuarios { get; set; }
        public string webApi { get; set; }
        public string webApp { get; set; }
        public string webApiV2 { get; set; }
        public string webApiPlano { get; set; }
        public string conhecaoNos { get; set; }
        public Aplicacao aplicacao { get; set; }
        public Mensagem Mensagem { get; set; }
        public bool EditarOutroUsuario { get; set; }
    }

    public class Aplicacao
    {
        public string corPadrao { get; set; }
        public string descricao { get; set; }
        public string nome { get; set; }
        public string site { get; set; }
        public Menu menu { get; set; }
    }

    public class Menu
    {
        public string usuarioFundoCor { get; set; }
        public string usuarioTextoCor { get; set; }
        public string textoCor { get; set; }
        public string rodapeTextoCor { get; set; }
        public List<ItemMenu> itens { get; set; } = new List<ItemMenu>();
    }

    /// <summary>
    /// A menu entry: the page type it opens and, for pages that take one, the action they open with.
    /// </summary>
    public class ItemMenu
    {
        public string Titulo { get; set; }
        public Type Tipo { get; set; }
        public AcoesDependente? Acao { get; set; }
    }

    public class Mensagem
    {
        public string InclusaoDependente { get; set; }
    }
}
