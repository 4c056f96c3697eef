using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Associado.EvroVan.App
{
    public partial class Forms : Application
    {
        public Forms()
        {
        }
    }
}
