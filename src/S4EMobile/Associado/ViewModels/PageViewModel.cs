using System.ComponentModel;
using Xamarin.Forms;

namespace S4EMobile.Associado.ViewModels
{
    /// <summary>
    /// Base of the view models: the page they serve, change notification and the busy indicator.
    /// </summary>
    public class PageViewModel : INotifyPropertyChanged
    {
        public Page pagina { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        public void ExibirCaixaProcessamento() => pagina.IsBusy = true;

        public void OcultarCaixaProcessamento() => pagina.IsBusy = false;
    }
}
