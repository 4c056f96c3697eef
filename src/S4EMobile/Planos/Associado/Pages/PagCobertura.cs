/*
 * Shows the dependant's name above a list that fills only when the coverage call returns. Each row
 * binds its text to grupo and its detail to Situacao of GrupoCobertura. The constructor starts the
 * load without awaiting it, so the page first appears with an empty list, and a failure turns into
 * an alert.
 */
using System;
using S4EMobile.Associado.Apis;
using S4EMobile.Core.Models;
using Xamarin.Forms;

namespace S4EMobile.Planos.Associado.Pages
{
    /// <summary>
    /// The coverage groups of the beneficiary's plan: "Liberado", or the day the waiting period ends.
    /// </summary>
    public class PagCobertura : ContentPage
    {
        private readonly ListView grupos = new ListView
        {
            ItemTemplate = new DataTemplate(() =>
            {
                var celula = new TextCell();
                celula.SetBinding(TextCell.TextProperty, nameof(GrupoCobertura.grupo));
                celula.SetBinding(TextCell.DetailProperty, nameof(GrupoCobertura.Situacao));
                return celula;
            })
        };

        public PagCobertura(Dependente dependente)
        {
            Title = "Cobertura";
            Content = new StackLayout { Padding = 10, Children = { new Label { Text = dependente.nome, FontAttributes = FontAttributes.Bold }, grupos } };
            Carregar(dependente.id);
        }

        /// <summary>
        /// It is async void so the constructor can start it. All exceptions are caught here,
        /// because one escaping an async void method would surface on the synchronization context.
        /// </summary>
        private async void Carregar(int codigoDependente)
        {
            try
            {
                IsBusy = true;
                grupos.ItemsSource = await new APIDependente().Cobertura(codigoDependente);
            }
            catch (Exception erro)
            {
                await DisplayAlert("Erro", erro.Message, "OK");
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
