namespace S4EMobile.Core.Models
{
    /// <summary>
    /// The signed-in user: codigoUsuario is the contract holder's code, codigoDependente the
    /// user's own beneficiary code and codigoGrauParentesco the kinship (1 = holder).
    /// </summary>
    public class UsuarioLogado
    {
        public int? codigoUsuario { get; set; }
        public int? codigoDependente { get; set; }
        public int? codigoGrauParentesco { get; set; }
        public string tokenSessao { get; set; }
        public string nome { get; set; }
    }
}
