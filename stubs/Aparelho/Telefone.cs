// Stand-in for the phone: does for Xamarin.Forms what the Android platform does (platform services,
// alerts and action sheets, marking what is on screen as rendered), printing what a user would see.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using S4EMobile.Planos.Associado;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Aparelho
{
    public static class Telefone
    {
        /// <summary>The user's taps on the next action sheets, in order; an empty queue cancels.</summary>
        public static readonly ConcurrentQueue<string> Escolhas = new ConcurrentQueue<string>();
        /// <summary>Every alert shown, as "title: message".</summary>
        public static readonly ConcurrentQueue<string> Alertas = new ConcurrentQueue<string>();
        /// <summary>Every address opened in the browser.</summary>
        public static readonly ConcurrentQueue<Uri> Enderecos = new ConcurrentQueue<Uri>();

        private static readonly object assinante = new object();
        private static bool iniciado;
        private static readonly ThreadPrincipal principal = new ThreadPrincipal();
        private static int threadPrincipal;

        /// <summary>
        /// What the launcher does: starts the platform, creates the app, points its service
        /// addresses at API_URL when set, and renders what it shows.
        /// </summary>
        public static T Abrir<T>(Func<T> criar) where T : Application
        {
            if (!iniciado)
                Iniciar();
            threadPrincipal = Environment.CurrentManagedThreadId;
            SynchronizationContext.SetSynchronizationContext(principal);
            var app = criar();
            var api = Environment.GetEnvironmentVariable("API_URL");
            if (!string.IsNullOrEmpty(api))
            {
                var c = BaseApp.configuracoes;
                const string origem = "https://api.plano.example";
                c.webApi = c.webApi.Replace(origem, api);
                c.webApp = c.webApp.Replace(origem, api);
                c.webApiV2 = c.webApiV2.Replace(origem, api);
                c.webApiPlano = c.webApiPlano.Replace(origem, api);
            }
            Renderizar(app);
            app.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(Application.MainPage)) Renderizar(app); };
            app.DescendantAdded += (s, e) => Renderizar(e.Element);
            return app;
        }

        private static void Iniciar()
        {
            iniciado = true;
            Device.PlatformServices = new Servicos();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, RecursosDoSistema>();
            MessagingCenter.Subscribe<Page, AlertArguments>(assinante, Page.AlertSignalName, (pagina, alerta) =>
            {
                Alertas.Enqueue(alerta.Title + ": " + alerta.Message);
                Console.WriteLine($"[alerta] {alerta.Title}: {alerta.Message} [{alerta.Cancel}]");
                alerta.SetResult(alerta.Accept != null);
            });
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(assinante, Page.ActionSheetSignalName, (pagina, folha) =>
            {
                var escolha = Escolhas.TryDequeue(out var toque) ? toque : folha.Cancel;
                Console.WriteLine($"[opções] {folha.Title}: {string.Join(" | ", folha.Buttons)} -> {escolha}");
                folha.SetResult(escolha);
            });
        }

        /// <summary>
        /// A renderer's part: what is in the app's tree is on screen, so its alerts can show.
        /// </summary>
        private static void Renderizar(Element elemento)
        {
            if (elemento is VisualElement visual)
                visual.IsPlatformEnabled = true;
            foreach (var filho in ((IElementController)elemento).LogicalChildren.ToList())
                Renderizar(filho);
        }

        /// <summary>
        /// The main thread's loop, on the thread that opened the app: runs the next work posted to
        /// it (an await's continuation, BeginInvokeOnMainThread), waiting up to the given time.
        /// </summary>
        public static void Processar(TimeSpan espera)
        {
            if (principal.Fila.TryTake(out var trabalho, espera))
                trabalho.Item1(trabalho.Item2);
        }

        private class ThreadPrincipal : SynchronizationContext
        {
            public readonly BlockingCollection<(SendOrPostCallback, object)> Fila = new BlockingCollection<(SendOrPostCallback, object)>();
            public override void Post(SendOrPostCallback d, object state) => Fila.Add((d, state));
        }

        /// <summary>The page on screen: the top popup, else the current page of the main page.</summary>
        public static Page PaginaAtual
        {
            get
            {
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                    return PopupNavigation.Instance.PopupStack.Last();
                var pagina = Application.Current.MainPage;
                if (pagina is FlyoutPage menu)
                    pagina = menu.Detail;
                return pagina is NavigationPage navegacao ? navegacao.CurrentPage : pagina;
            }
        }

        private class RecursosDoSistema : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        private class Relogio : Ticker
        {
            private Timer timer;
            protected override void EnableTimer() => timer = new Timer(_ => Device.BeginInvokeOnMainThread(() => SendSignals()), null, 0, 16);
            protected override void DisableTimer() => timer?.Dispose();
        }

        private class Servicos : IPlatformServices
        {
            public bool IsInvokeRequired => Environment.CurrentManagedThreadId != threadPrincipal;
            public string RuntimePlatform => Device.Android;
            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public void BeginInvokeOnMainThread(Action action) => principal.Post(_ => action(), null);
            public Ticker CreateTicker() => new Relogio();
            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
            public string GetHash(string input) => GetMD5Hash(input);
            public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));
            public Color GetNamedColor(string name) => Color.Default;
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) =>
                size switch { NamedSize.Micro => 10, NamedSize.Small => 12, NamedSize.Medium => 16, NamedSize.Large => 20, _ => 14 };
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(Size.Zero);
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new HttpClient().GetStreamAsync(uri, cancellationToken);
            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException("O aparelho simulado não guarda arquivos.");

            public void OpenUriAction(Uri uri)
            {
                Enderecos.Enqueue(uri);
                Console.WriteLine("[navegador] " + uri);
            }

            public void QuitApplication() => Console.WriteLine("[aplicativo encerrado]");

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                timer = new Timer(_ => Device.BeginInvokeOnMainThread(() => { if (!callback()) timer.Dispose(); }), null, interval, interval);
            }
        }
    }
}
