using System;
using System.Net.Http;
using System.Threading.Tasks;
using S4EMobile.Core.Models;

namespace S4EMobile.Associado.Apis
{
    public class APICarteira : API
    {
        /// <summary>
        /// The card of the contract's beneficiary with this CPF; an empty CPF means the user's own.
        /// </summary>
        public Task<RespostaCarteira> Carteira(string cpf) =>
            Enviar<RespostaCarteira>(HttpMethod.Get, webApiV2 + "/Carteira?cpf=" + Uri.EscapeDataString(cpf ?? ""));

        /// <summary>
        /// Whether the signed-in user is a responsible party of the contract.
        /// </summary>
        public Task<bool> IsResponsavel() => Enviar<bool>(HttpMethod.Get, webApiV2 + "/Responsavel");
    }
}
