/*
 * Shows four fields of one beneficiary as labelled entries bound to the object passed in; with
 * somenteLeitura false the entries can be edited.
 */
using S4EMobile.Core.Models;
using Xamarin.Forms;

namespace S4EMobile.Associado.Pages
{
    /// <summary>
    /// A beneficiary's data.
    /// </summary>
    public class PagDependente : ContentPage
    {
        public PagDependente(Dependente dependente, bool somenteLeitura)
        {
            Title = "Dependente";
            BindingContext = dependente;
            var dados = new StackLayout { Padding = 20 };
            foreach (var (rotulo, caminho) in new[] { ("NOME", nameof(Dependente.nome)), ("CPF", nameof(Dependente.cpf)), ("PARENTESCO", nameof(Dependente.parentesco)), ("SITUAÇÃO", nameof(Dependente.NomeSituacaoHistorico)) })
            {
                var campo = new Entry { IsReadOnly = somenteLeitura };
                // Entry.Text binds two-way by default, so an edit writes straight into the
                // Dependente set as BindingContext; nameof keeps each path in step with the
                // property names.
                campo.SetBinding(Entry.TextProperty, caminho);
                dados.Children.Add(new Label { Text = rotulo, FontAttributes = FontAttributes.Bold });
                dados.Children.Add(campo);
            }
            Content = dados;
        }
    }
}
