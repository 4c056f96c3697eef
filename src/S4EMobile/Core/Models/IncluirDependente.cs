/*
 * The body that APIDependente.IncluirDependente posts: Enviar serializes it with Newtonsoft as it
 * stands, so each property name is the JSON key the service receives and renaming one changes the
 * request.
 */
using System;

namespace S4EMobile.Core.Models
{
    /// <summary>
    /// The request that adds a dependent to the contract.
    /// </summary>
    public class IncluirDependente
    {
        public string token { get; set; }
        public int tipoToken { get; set; }
        public int codigoDependente { get; set; }
        public int codigoAssociado { get; set; }
        public int cd_situacao { get; set; }
        public int carenciaAtendimento { get; set; }
        public string numeroContrato { get; set; }
        public int codigoVendedor { get; set; }
        public int codigoAdesionista { get; set; }
        public string nomeDependente { get; set; }
        public int codigoGrauParentesco { get; set; }
        public string sexo { get; set; }
        /// <summary>
        /// DateTime fields go out in Newtonsoft's default ISO 8601 form, e.g. 2000-01-31T00:00:00.
        /// </summary>
        public DateTime dataNascimento { get; set; }
        public string numeroCpfDependente { get; set; }
        public string nomeMaeDependente { get; set; }
        public int codigoPlano { get; set; }
        public DateTime dataAssinaturaContrato { get; set; }
        public int mesAnoPrimeiroPagamento { get; set; }
        public string numeroCns { get; set; }
        public int naturalidade { get; set; }
        public bool dataAdesaoAutomatica { get; set; }
    }
}
