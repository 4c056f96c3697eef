/*
 * Builds the dependant-inclusion form in code as a scrollable grid of label-over-entry rows,
 * ending with a Concluir button. Each entry binds its Text to a same-named path on the page's
 * binding context, so values travel through bindings rather than the fields. CriarEntrada,
 * CriarSelecao and AdicionarLinha make every row, and selection rows route taps to the page's
 * Procurar handlers.
 */
using S4EMobile.Core.Behaviors;
using S4EMobile.Core.Controls;
using System;
using Xamarin.Forms;

namespace Associado.EvroVan.Forms.Pages
{
    public partial class PagIncluirDependente : ContentPage
    {
        private S4EImageEntry nome;
        private S4EImageEntry parentesco;
        private S4EImageEntry sexo;
        private S4EImageEntry uf;
        private S4EImageEntry naturalidade;
        private S4EImageEntry nascimento;
        private S4EImageEntry cpf;
        private S4EImageEntry nomeMae;
        private S4EImageEntry cns;
        private S4EImageEntry plano;
        private S4EImageEntry proximoPagamento;

        /// <summary>
        /// Row 0 stays empty, fields fill rows 1 to 10 with UF and NATURALIDADE sharing row 4, and
        /// the footer takes row 11; Concluir fires Button_Clicked plus the command bound to
        /// Procurar.
        /// </summary>
        private void InitializeComponent()
        {
            Title = "Incluir";
            this.SetAppThemeColor(BackgroundColorProperty, Color.White, Color.White);

            var formulario = new Grid { Padding = new Thickness(10) };
            for (int i = 0; i < 12; i++)
                formulario.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            formulario.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });

            nome = CriarEntrada("nome", "NOME");
            AdicionarLinha(formulario, 1, 0, 2, "NOME:", nome, null);

            parentesco = CriarSelecao("parentesco", false);
            AdicionarLinha(formulario, 2, 0, 2, "PARENTESCO:", parentesco, ProcurarParentesco_Tapped);

            sexo = CriarSelecao("sexo", false);
            AdicionarLinha(formulario, 3, 0, 2, "SEXO:", sexo, ProcurarSexo_Tapped);

            uf = CriarSelecao("uf", true);
            var linhaUF = AdicionarLinha(formulario, 4, 0, 1, "UF:", uf, ProcurarUF_Tapped);
            linhaUF.WidthRequest = 10;

            naturalidade = CriarSelecao("naturalidade", true);
            AdicionarLinha(formulario, 4, 1, 1, "NATURALIDADE:", naturalidade, ProcurarNaturalidade_Tapped);

            nascimento = CriarEntrada("nascimento", "dd/mm/aaaa");
            nascimento.Behaviors.Add(new S4EMaskedBehavior { Mask = "XX/XX/XXXX" });
            AdicionarLinha(formulario, 5, 0, 2, "NASCIMENTO:", nascimento, null);

            cpf = CriarEntrada("cpf", "000.000.000-00");
            cpf.Unfocused += CPF_Unfocused;
            cpf.Behaviors.Add(new S4EMaskedBehavior { Mask = "XXX.XXX.XXX-XX" });
            AdicionarLinha(formulario, 6, 0, 2, "CPF:", cpf, null);

            nomeMae = CriarEntrada("nomeMae", "NOME DA MÃE");
            AdicionarLinha(formulario, 7, 0, 2, "NOME DA MÃE:", nomeMae, null);

            cns = CriarEntrada("cns", "CNS");
            AdicionarLinha(formulario, 8, 0, 2, "CNS:", cns, null);

            plano = CriarSelecao("plano", true);
            var linhaPlano = AdicionarLinha(formulario, 9, 0, 2, "PLANO:", plano, null);
            linhaPlano.IsVisible = false;

            proximoPagamento = CriarEntrada("proximoPagamento", "mm/aaaa");
            proximoPagamento.Unfocused += proximoPagamento_Unfocused;
            proximoPagamento.Behaviors.Add(new S4EMaskedBehavior { Mask = "XX/XXXX" });
            AdicionarLinha(formulario, 10, 0, 2, "PRÓXIMO PAGAMENTO:", proximoPagamento, null);

            var concluir = new Button
            {
                Text = "Concluir",
                WidthRequest = 250
            };
            concluir.SetBinding(Button.CommandProperty, "Procurar");
            concluir.Style = (Style)Application.Current.Resources["btnPadrao"];
            concluir.Clicked += Button_Clicked;

            var rodape = new StackLayout
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(rodape, 11);
            Grid.SetColumn(rodape, 0);
            Grid.SetColumnSpan(rodape, 2);
            rodape.Children.Add(concluir);
            formulario.Children.Add(rodape);

            var container = new Grid();
            container.Children.Add(formulario);
            Content = new ScrollView { Content = container };
        }

        /// <summary>
        /// Black placeholder on iOS; default(Color) elsewhere leaves the platform's own color.
        /// </summary>
        private static Color CorPlaceholder() => Device.RuntimePlatform == Device.iOS ? Color.Black : default(Color);

        private static S4EImageEntry CriarEntrada(string caminho, string placeholder)
        {
            var entrada = new S4EImageEntry
            {
                BorderRadius = 10,
                BackgroundColor = Color.White,
                Placeholder = placeholder,
                FontSize = 12,
                IsReadOnly = false,
                PlaceholderColor = CorPlaceholder()
            };
            // The path resolves against the page's BindingContext.
            entrada.SetBinding(Entry.TextProperty, caminho);
            return entrada;
        }

        private static S4EImageEntry CriarSelecao(string caminho, bool comSeta)
        {
            var entrada = CriarEntrada(caminho, "--Selecione--");
            if (comSeta)
            {
                entrada.Image = "seta";
                entrada.ImageAlignment = ImageAlignment.Right;
                entrada.ImageWidth = 10;
                entrada.ImageHeight = 10;
            }
            // Selection entries are enabled only on iOS.
            entrada.IsEnabled = Device.RuntimePlatform == Device.iOS;
            return entrada;
        }

        private static StackLayout AdicionarLinha(Grid grade, int linha, int coluna, int colunas, string rotulo, View entrada, EventHandler aoTocar)
        {
            var layout = new StackLayout { Orientation = StackOrientation.Vertical };
            Grid.SetRow(layout, linha);
            Grid.SetColumn(layout, coluna);
            if (colunas > 1)
                Grid.SetColumnSpan(layout, colunas);

            // Added even when aoTocar is null, so such rows ignore taps.
            var toque = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            if (aoTocar != null)
                toque.Tapped += aoTocar;
            layout.GestureRecognizers.Add(toque);

            layout.Children.Add(new Label
            {
                FontSize = 12,
                FontAttributes = FontAttributes.Bold,
                Text = rotulo
            });
            layout.Children.Add(entrada);
            grade.Children.Add(layout);
            // Returned so callers can adjust the row, as with the narrow UF row and hidden PLANO
            // row.
            return layout;
        }
    }
}
