/*
 * Defines the Xamarin.Forms application class; its constructor adds no setup of its own.
 */
using Xamarin.Forms;

namespace Associado.EvroVan.App
{
    public partial class Forms : Application
    {
        public Forms()
        {
        }
    }
}
