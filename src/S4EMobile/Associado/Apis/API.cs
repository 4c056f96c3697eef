using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using S4EMobile.Planos.Associado;

namespace S4EMobile.Associado.Apis
{
    /// <summary>
    /// JSON over HTTP to the operator's web service, with the session token on each call; a refusal
    /// is thrown with the service's message.
    /// </summary>
    public abstract class API
    {
        private static readonly HttpClient cliente = new HttpClient();

        protected static string webApi => BaseApp.configuracoes.webApi;
        protected static string webApiV2 => BaseApp.configuracoes.webApiV2;

        protected static async Task<T> Enviar<T>(HttpMethod metodo, string endereco, object corpo = null)
        {
            // As over the phone's network, the answer is never taken up within the UI event that asked
            // for it: a page that navigates after loading (edit mode of the beneficiaries page) is on
            // the navigation stack by then, even when the service answers at once.
            await Task.Yield();
            var requisicao = new HttpRequestMessage(metodo, endereco);
            if (BaseApp.usuarioLogado != null)
                requisicao.Headers.Add("Token", BaseApp.usuarioLogado.tokenSessao);
            if (corpo != null)
                requisicao.Content = new StringContent(JsonConvert.SerializeObject(corpo), Encoding.UTF8, "application/json");

            using (var resposta = await cliente.SendAsync(requisicao))
            {
                var texto = await resposta.Content.ReadAsStringAsync();
                if (!resposta.IsSuccessStatusCode)
                    throw new Exception(texto.StartsWith("{") ? (string)JObject.Parse(texto)["mensagem"] : resposta.ReasonPhrase);
                return JsonConvert.DeserializeObject<T>(texto);
            }
        }
    }
}
