/*
 * Lists dependents through a view model that loads the items and handles adding one, and opens a
 * detail page for a tapped entry.
 */
using System;
using Associado.EvroVan.Forms.ViewModels;
using S4EMobile.Associado.Pages;
using S4EMobile.Core.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Associado.EvroVan.Forms.Pages {
    
    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PagUsuarios : ContentPage {
        
        private DependentesViewModel dependentesViewModel;
        
        /// <summary>
        /// Passed to the view model as its action before any items are loaded.
        /// </summary>
        private AcoesDependente acao = AcoesDependente.Listar;
        
        public PagUsuarios() {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            dependentesViewModel = new DependentesViewModel();
            dependentesViewModel.pagina = this;
            dependentesViewModel.Acao = acao;
            // Needs at least one toolbar item declared in the XAML, or the index throws.
            ToolbarItems[0].Command = dependentesViewModel.IncluirDependentePag;
            dependentesViewModel.OnCarregarItens();
            BindingContext = dependentesViewModel;
        }
        
        private async void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e) {
            // Clearing the selection in the finally block raises this event again with null, which
            // this check ignores.
            if (e.SelectedItem != null) {
                try {
                    PagDependente pagina = new PagDependente((Dependente)e.SelectedItem, true);
                    await Navigation.PushAsync(pagina);
                } catch (Exception ex) {
                    // A failed navigation is shown as an alert instead of crashing the page.
                    await DisplayAlert("Erro", ex.Message, "OK");
                } finally {
                    ((ListView)sender).SelectedItem = null;
                }
            }
        }
    }
}
