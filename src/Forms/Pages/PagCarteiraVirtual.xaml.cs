/*
 * Shows a virtual card page: the constructor creates and binds the view model, gives it this page,
 * then loads the card data on a background task.
 */
using System.Threading.Tasks;
using Associado.EvroVan.Forms.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Associado.EvroVan.Forms.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PagCarteiraVirtual : ContentPage
    {
        public CarteiraVirtualViewModel carteiraVirtualViewModel { get; set; }
        public PagCarteiraVirtual(int idDependente, string cpf = "")
        {
            InitializeComponent();
            BindingContext = carteiraVirtualViewModel = new CarteiraVirtualViewModel();
            carteiraVirtualViewModel.pagina = this;
            // Not awaited, so the constructor returns and the page appears before the data
            // arrives.
            Task.Run(async () =>
            {
                await carteiraVirtualViewModel.CarregaDadosCarteira(idDependente, cpf);

            });
        }


    }
}
