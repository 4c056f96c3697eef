using System.Windows.Input;
using Xamarin.Forms;

namespace S4EMobile.Associado.ViewModels
{
    /// <summary>
    /// Forgot-password form: the operator's view model checks the data and recovers the password.
    /// </summary>
    public abstract class EsqueciMinhaSenhaViewModel : PageViewModel
    {
        private string login;
        public string Login
        {
            get { return login; }
            set { login = value; OnPropertyChanged(nameof(Login)); }
        }

        public ICommand RecuperarSenha { get; }

        protected EsqueciMinhaSenhaViewModel()
        {
            RecuperarSenha = new Command(OnRecuperarSenha);
        }

        public abstract void OnRecuperarSenha();
    }
}
