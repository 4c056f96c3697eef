using System.Linq;

namespace S4EMobile.Core
{
    public static class Utils
    {
        /// <summary>
        /// Checks a CPF's two check digits; the mask and any other non-digit are ignored.
        /// </summary>
        public static bool IsCpf(string cpf)
        {
            var digitos = cpf.Where(char.IsDigit).Select(c => c - '0').ToArray();
            if (digitos.Length != 11 || digitos.All(d => d == digitos[0]))
                return false;
            for (int tamanho = 9; tamanho <= 10; tamanho++)
            {
                int soma = 0;
                for (int i = 0; i < tamanho; i++)
                    soma += digitos[i] * (tamanho + 1 - i);
                if ((soma * 10 % 11) % 10 != digitos[tamanho])
                    return false;
            }
            return true;
        }
    }
}
