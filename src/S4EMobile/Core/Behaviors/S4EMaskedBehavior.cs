using System.Linq;
using System.Text;
using Xamarin.Forms;

namespace S4EMobile.Core.Behaviors
{
    /// <summary>
    /// Formats an entry's text as it changes: each X of the mask takes the next letter or digit
    /// typed, the other characters of the mask are put in between.
    /// </summary>
    public class S4EMaskedBehavior : Behavior<Entry>
    {
        public string Mask { get; set; }

        protected override void OnAttachedTo(Entry entry)
        {
            entry.TextChanged += Formatar;
            base.OnAttachedTo(entry);
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.TextChanged -= Formatar;
            base.OnDetachingFrom(entry);
        }

        private void Formatar(object sender, TextChangedEventArgs e)
        {
            var entry = (Entry)sender;
            var texto = Aplicar(e.NewTextValue);
            if (texto != e.NewTextValue)
                entry.Text = texto;
        }

        private string Aplicar(string texto)
        {
            if (string.IsNullOrEmpty(texto))
                return texto;
            var digitado = texto.Where(char.IsLetterOrDigit).ToList();
            var resultado = new StringBuilder();
            int proximo = 0;
            foreach (var c in Mask)
            {
                if (proximo == digitado.Count)
                    break;
                resultado.Append(c == 'X' ? digitado[proximo++] : c);
            }
            return resultado.ToString();
        }
    }
}
