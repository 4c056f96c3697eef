namespace S4EMobile.Core.Models
{
    /// <summary>
    /// A beneficiary of the signed-in user's contract, as the lists show it.
    /// </summary>
    public class Dependente
    {
        public int id { get; set; }
        public string nome { get; set; }
        public string cpf { get; set; }
        public string parentesco { get; set; }
        public string NomeSituacaoHistorico { get; set; }
    }
}
