using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using S4EMobile.Core.Models;

namespace S4EMobile.Associado.Apis
{
    public class APIAutenticacao : API
    {
        public Task<UsuarioLogado> Autenticar(string login, string senha) =>
            Enviar<UsuarioLogado>(HttpMethod.Post, webApi + "/Autenticar", new { login, senha });

        /// <summary>
        /// The beneficiaries of the signed-in user's contract.
        /// </summary>
        public Task<List<Dependente>> recuperarDependentes() =>
            Enviar<List<Dependente>>(HttpMethod.Get, webApi + "/Dependentes");

        /// <summary>
        /// True when the data matches a user; the service then gives that user a temporary password.
        /// </summary>
        public Task<bool> validarUsuario(string cpf, DateTime dataNascimento, string primeiroNome, string email) =>
            Enviar<bool>(HttpMethod.Post, webApi + "/ValidarUsuario", new { cpf, dataNascimento, primeiroNome, email });

        public Task<bool> TrocarSenha(string login, string senhaAtual, string novaSenha) =>
            Enviar<bool>(HttpMethod.Post, webApi + "/TrocarSenha", new { login, senhaAtual, novaSenha });
    }
}
