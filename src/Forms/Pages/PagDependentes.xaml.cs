/*
 * Lists dependents and, when one is tapped, opens a different page chosen by the action given to
 * the constructor. The constructor gives the view model this page and the same action, sets the
 * title for two actions, asks the view model to load its items and then binds to it. The selection
 * handler pushes the chosen page, shows any exception in an alert and always clears the selection
 * afterwards.
 */
using Associado.EvroVan.Forms.ViewModels;
using S4EMobile.Associado.Pages;
using S4EMobile.Core.Models;
using S4EMobile.Planos.Associado.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Associado.EvroVan.Forms.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PagDependentes : ContentPage
    {
        private readonly DependentesViewModel dependentesViewModel;
        private readonly AcoesDependente acao;

        public PagDependentes(AcoesDependente acao)
        {
            InitializeComponent();
            this.acao = acao;

            dependentesViewModel = new DependentesViewModel
            {
                pagina = this,
                Acao = acao
            };

            // Only these two actions change the title; for the rest Title is left as it was.
            if (acao == AcoesDependente.Boleto)
                Title = "Token de Atendimento";
            else if (acao == AcoesDependente.Cobertura)
                Title = "Cobertura";

            dependentesViewModel.OnCarregarItens();

            BindingContext = dependentesViewModel;
        }

        private async void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem in the finally block raises this handler again with a null
            // item, and this check makes that second call do nothing.
            if (e.SelectedItem != null)
            {
                try
                {
                    // A selected item that is not a Dependente throws here and is reported by the
                    // alert below.
                    Dependente dependente = (Dependente)e.SelectedItem;

                    switch (acao)
                    {
                        // Editing opens the virtual card page, the same as the CarteiraVirtual
                        // action.
                        case AcoesDependente.editarDependente:
                        case AcoesDependente.CarteiraVirtual:
                            PagCarteiraVirtual pagCarteiraVirtual = new PagCarteiraVirtual(dependente.id, dependente.cpf);
                            await Navigation.PushAsync(pagCarteiraVirtual);
                            break;
                        case AcoesDependente.DetalheDependente:
                            PagDependente pagDependente = new PagDependente(dependente, true);
                            await Navigation.PushAsync(pagDependente);
                            break;
                        case AcoesDependente.Boleto:
                            await Navigation.PushAsync(new PagTokenAtendimento(dependente.id));
                            break;
                        case AcoesDependente.Cobertura:
                            await Navigation.PushAsync(new PagCobertura(dependente));
                            break;
                        // Any other action opens nothing, but the selection is still cleared.
                        default:
                            break;
                    }
                }
                catch (Exception erro)
                {
                    await DisplayAlert("Erro", erro.Message, "OK");
                }
                finally
                {
                    // Desabilita a seleção do item da lista, após ser clicado.
                    ((ListView)sender).SelectedItem = null;
                }
            }
        }
    }
}
