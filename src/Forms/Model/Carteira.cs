/*
 * Holds one record's fields as plain settable properties with no logic, so values are stored
 * exactly as callers assign them.
 */
namespace Associado.EvroVan.Forms.Model
{
    public class Carteira
    {
        public string DepId { get; set; }
        public string Nome { get; set; }
        public string CPF { get; set; }
        public string NomeTitular { get; set; }

        /// <summary>
        /// Kept as a string, so no date parsing or format check happens here.
        /// </summary>
        public string DataNascimento { get; set; }
       
        public string Matricula { get; set; }
        public string Empresa { get; set; }
        /// <summary>
        /// The only non-string field; it reads 0 when never set, while unset strings read null.
        /// </summary>
        public int CodigoPlano { get ; set; }
        public string Plano { get; set; }
        public string Adesao { get; set; }
        public string CNS { get; set; }
        public string Abrangencia { get ; set; }
        public string NomePlano { get; set; }


    }
}
