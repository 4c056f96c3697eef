/*
 * Specializes the shared dependents view model. Adding a dependent opens this app's own page.
 * Loading items chooses by action whether to list dependents or go straight to one virtual card.
 * In edit mode, a logged user whose kinship code is not 1 and who is not a responsible party, or
 * who has zero or one dependent, never sees the list; the current page is replaced by a card
 * instead.
 */
using S4EMobile.Associado.Pages;
using S4EMobile.Associado.Apis;
using System;
using System.Collections.ObjectModel;
using S4EMobile.Core.Models;

namespace Associado.EvroVan.Forms.ViewModels
{
    public class DependentesViewModel : S4EMobile.Associado.ViewModels.DependentesViewModel
    {
        /// <summary>
        /// This is async void, so exceptions must be caught here; none reach the caller.
        /// </summary>
        public override async void OnIncluirDependentePag()
        {
            try
            {
                await pagina.Navigation.PushAsync(new Pages.PagIncluirDependente());
            }
            catch (Exception ex)
            {
                await pagina.DisplayAlert("Atenção", ex.Message, "OK");
            }
        }

        public override async void OnCarregarItens()
        {
            try
            {
                ExibirCaixaProcessamento();
                if (Acao == AcoesDependente.editarDependente)
                {
                    var responsavel = await new APICarteira().IsResponsavel();

                    // .Value throws when the code is null, and the catch below then shows that
                    // error in the alert.
                    if (S4EMobile.Planos.Associado.BaseApp.usuarioLogado.codigoGrauParentesco.Value != 1 &&
                        !responsavel)
                    {

                        var paginaDetalheDependente = new Pages.PagCarteiraVirtual(
                                    S4EMobile.Planos.Associado.BaseApp.usuarioLogado.codigoDependente.Value,
                                    string.Empty);
                        // Inserting the card page under the current one and popping without
                        // animation swaps the screens in place, so going back skips this list.
                        pagina.Navigation.InsertPageBefore(paginaDetalheDependente, pagina);
                        await pagina.Navigation.PopAsync(false);
                        return;
                    }

                    var dependentes = await new APIAutenticacao().recuperarDependentes();

                    // Zero dependents opens the logged user's own card, and exactly one opens that
                    // dependent's card by its id.
                    if (dependentes.Count.Equals(0))
                    {

                        var paginaDetalheDependente = new Pages.PagCarteiraVirtual(
                                    S4EMobile.Planos.Associado.BaseApp.usuarioLogado.codigoDependente.Value,
                                    string.Empty);
                        pagina.Navigation.InsertPageBefore(paginaDetalheDependente, pagina);
                        await pagina.Navigation.PopAsync(false);
                        return;
                    }
                    else if (dependentes.Count.Equals(1))
                    {

                        var paginaDetalheDependente = new Pages.PagCarteiraVirtual(
                                        dependentes[0].id,
                                        string.Empty);
                        pagina.Navigation.InsertPageBefore(paginaDetalheDependente, pagina);
                        await pagina.Navigation.PopAsync(false);
                        return;
                    }
                    else
                    {
                        // Two or more dependents are shown as a list to choose from, with no
                        // redirect.
                        Itens = new ObservableCollection<Dependente>(dependentes);
                        return;
                    }
                }
                else if (Acao == AcoesDependente.excluirDependente)
                {
                    // Exclusion lists every returned dependent, whatever the count.
                    var dependentes = await new APIAutenticacao().recuperarDependentes();

                    Itens = new ObservableCollection<Dependente>(dependentes);
                }
                else
                    base.OnCarregarItens();
            }
            catch (Exception erro)
            {
                await pagina.DisplayAlert("Erro", erro.Message, "OK");
            }
            finally
            {
                OcultarCaixaProcessamento();
            }
        }

    }
}
