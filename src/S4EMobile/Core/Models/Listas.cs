using System;

namespace S4EMobile.Core.Models
{
    /// <summary>
    /// An entry of the service's lists (plans, kinships, states, cities).
    /// </summary>
    public class Item
    {
        public int Id { get; set; }
        public string Nome { get; set; }
    }

    public class TokenAtendimento
    {
        public string token { get; set; }
        public DateTime validade { get; set; }
    }

    /// <summary>
    /// A coverage group and the day its waiting period ends.
    /// </summary>
    public class GrupoCobertura
    {
        public string grupo { get; set; }
        public DateTime liberacao { get; set; }
        public string Situacao => liberacao <= DateTime.Today ? "Liberado" : liberacao.ToString("dd/MM/yyyy");
    }
}
