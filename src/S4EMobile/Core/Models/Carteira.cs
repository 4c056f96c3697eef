/*
 * Shapes the card service's JSON for Newtonsoft: RespostaCarteira holds a list of holders, each
 * holder a list of the beneficiaries whose cards were returned, and property names must match the
 * service's keys.
 */
using System;
using System.Collections.Generic;

namespace S4EMobile.Core.Models
{
    /// <summary>
    /// The card service's answer: holders, each with the beneficiaries whose card was asked for.
    /// </summary>
    public class RespostaCarteira
    {
        public List<TitularCarteira> dados { get; set; }
    }

    public class TitularCarteira
    {
        public string nome { get; set; }
        public string nomeFantasiaDaEmpresa { get; set; }
        public List<DependenteCarteira> dependentes { get; set; }
    }

    public class DependenteCarteira
    {
        public int codigoDependente { get; set; }
        public string nomeDependente { get; set; }
        /// <summary>
        /// Nullable, so a card without a birth date still reads; dataAssinaturaContrato is not, and
        /// stays DateTime.MinValue when absent.
        /// </summary>
        public DateTime? dataNascimento { get; set; }
        public string numeroCarteira { get; set; }
        public DateTime dataAssinaturaContrato { get; set; }
        public string NomeANS { get; set; }
        public string numeroCns { get; set; }
        public string numeroCpfDependente { get; set; }
        public string abrangencia { get; set; }
    }
}
