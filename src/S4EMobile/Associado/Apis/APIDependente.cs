/*
 * Reads the lists and data behind the beneficiary screens and sends a new dependent, each call
 * going through Enviar against webApiV2, so it carries the session token and a refusal arrives as
 * an exception with the service's message. The include form shows the Item lists in action sheets.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using S4EMobile.Core.Models;

namespace S4EMobile.Associado.Apis
{
    public class APIDependente : API
    {
        /// <summary>
        /// The plan of the signed-in user's contract.
        /// </summary>
        public Task<List<Item>> Plano() => Enviar<List<Item>>(HttpMethod.Get, webApiV2 + "/Plano");

        public Task<List<Item>> GrausParentesco() => Enviar<List<Item>>(HttpMethod.Get, webApiV2 + "/GrausParentesco");

        public Task<List<Item>> Ufs() => Enviar<List<Item>>(HttpMethod.Get, webApiV2 + "/Ufs");

        /// <summary>
        /// The state's Id goes into the query string as a plain number, e.g. Cidades(35) asks for
        /// /Cidades?uf=35.
        /// </summary>
        public Task<List<Item>> Cidades(int uf) => Enviar<List<Item>>(HttpMethod.Get, webApiV2 + "/Cidades?uf=" + uf);

        public Task<bool> IncluirDependente(IncluirDependente model) =>
            Enviar<bool>(HttpMethod.Post, webApiV2 + "/Dependente", model);

        public Task<TokenAtendimento> Token(int codigoDependente) =>
            Enviar<TokenAtendimento>(HttpMethod.Get, webApiV2 + "/Token/" + codigoDependente);

        public Task<List<GrupoCobertura>> Cobertura(int codigoDependente) =>
            Enviar<List<GrupoCobertura>>(HttpMethod.Get, webApiV2 + "/Cobertura/" + codigoDependente);
    }
}
