/*
 * Starts the API server as a child process on a free local port and gives the tests helpers that
 * drive the app through Telefone, the simulated phone. Each helper that waits uses Esperar, which
 * pumps the phone's message loop until a condition holds or 20 seconds pass. Parallel runs are
 * switched off for the whole assembly because the helpers share static state: the API_URL
 * variable, the signed-in user, the popup stack and the phone's choice and alert queues.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Sockets;
using Aparelho;
using Rg.Plugins.Popup.Services;
using S4EMobile.Associado.Pages;
using S4EMobile.Core.Configuracao;
using S4EMobile.Planos.Associado;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Associado.EvroVan.Tests
{
    /// <summary>
    /// The API stand-in on a free loopback port, fresh for each test class (its state is in memory).
    /// </summary>
    public sealed class Servidor : IDisposable
    {
        private readonly Process processo;
        public readonly string Url;

        public Servidor()
        {
            // Binding to port 0 lets the OS assign a free port, which is read back and then
            // released for the server to use.
            var porta = new TcpListener(System.Net.IPAddress.Loopback, 0);
            porta.Start();
            Url = "http://127.0.0.1:" + ((System.Net.IPEndPoint)porta.LocalEndpoint).Port;
            porta.Stop();
            var testes = new DirectoryInfo(AppContext.BaseDirectory);
            var raiz = testes;
            // Walks up from the test output folder until it finds one containing "stubs", which
            // throws if no ancestor has it.
            while (!Directory.Exists(Path.Combine(raiz.FullName, "stubs")))
                raiz = raiz.Parent;
            // Takes the name of the output folder's parent as the build folder segment, so the
            // server DLL matches the tests' build layout.
            var dll = Path.Combine(raiz.FullName, "stubs/Servidor/bin", testes.Parent.Name, "net10.0/Servidor.dll");
            processo = Process.Start(new ProcessStartInfo("dotnet", $"\"{dll}\" --urls {Url}") { RedirectStandardOutput = true });
            // Reading the redirected output keeps the child from blocking once the pipe buffer
            // fills.
            processo.BeginOutputReadLine();
            using var cliente = new HttpClient();
            // Any completed request counts as ready, whatever the status code, and the wait fails
            // after Esperar's time limit.
            Telas.Esperar(() => { try { cliente.GetAsync(Url + "/v2/api/Ufs").Wait(); return true; } catch { return false; } });
        }

        /// <summary>
        /// Kill(true) also ends any child processes the server started.
        /// </summary>
        public void Dispose() => processo.Kill(true);
    }

    /// <summary>
    /// Drives the app as a user would on the stand-in phone: taps, typing, menu and list choices.
    /// </summary>
    public static class Telas
    {
        public static Forms.App Abrir(Servidor servidor)
        {
            // The variable is set before the app is built so the new app talks to this class's
            // server, and the other resets clear what the previous test left behind.
            Environment.SetEnvironmentVariable("API_URL", servidor.Url);
            BaseApp.usuarioLogado = null;
            while (PopupNavigation.Instance.PopupStack.Count > 0)
                PopupNavigation.Instance.PopAsync();
            Telefone.Escolhas.Clear();
            Telefone.Alertas.Clear();
            return Telefone.Abrir(() => new Forms.App());
        }

        public static Page Atual => Telefone.PaginaAtual;

        public static void Esperar(Func<bool> condicao)
        {
            var limite = DateTime.Now.AddSeconds(20);
            // The condition is checked before the deadline, so a condition that is met late still
            // passes. Each miss runs queued UI work for 20 ms, and a timeout failure lists the
            // alerts shown so far.
            while (!condicao())
            {
                Assert.True(DateTime.Now < limite, "a tela não chegou ao estado esperado; alertas: " + string.Join(" | ", Telefone.Alertas));
                Telefone.Processar(TimeSpan.FromMilliseconds(20));
            }
        }

        public static T Esperar<T>() where T : Page
        {
            Esperar(() => Atual is T);
            return (T)Atual;
        }

        /// <summary>Waits for an alert with this text and returns it.</summary>
        public static void Alerta(string texto) => Esperar(() => Telefone.Alertas.Any(a => a.Contains(texto)));

        /// <summary>
        /// Depth-first and pre-order over logical children, with the root first.
        /// </summary>
        public static IEnumerable<Element> Elementos(Element raiz) =>
            new[] { raiz }.Concat(((IElementController)raiz).LogicalChildren.SelectMany(Elementos));

        public static IEnumerable<T> Todos<T>(Element raiz) => Elementos(raiz).OfType<T>();

        /// <summary>
        /// Label texts come before Entry texts, and null texts are dropped.
        /// </summary>
        public static IEnumerable<string> Textos(Element raiz) =>
            Todos<Label>(raiz).Select(l => l.Text).Concat(Todos<Entry>(raiz).Select(e => e.Text)).Where(t => t != null);

        /// <summary>
        /// Single fails if no button, or more than one, has this text.
        /// </summary>
        public static void Tocar(string texto) => Todos<Button>(Atual).Single(b => b.Text == texto).SendClicked();

        /// <summary>
        /// Picks the first matching item and sets it as the selection, as a tap on a row would.
        /// </summary>
        public static void Escolher<T>(ListView lista, Func<T, bool> qual) =>
            lista.SelectedItem = lista.ItemsSource.Cast<T>().First(qual);

        public static ListView Lista(Page pagina)
        {
            var lista = Todos<ListView>(pagina).Single();
            // Waits until the list has at least one item, because items load after the page shows.
            Esperar(() => lista.ItemsSource?.Cast<object>().Any() == true);
            return lista;
        }

        /// <summary>Signs in from the start page and waits for the menu.</summary>
        public static FlyoutPage Entrar(Servidor servidor, string cpf, string senha)
        {
            Abrir(servidor);
            Tocar("ENTRAR");
            var login = Esperar<PagLogin>();
            // The first two entries on the login page are taken as CPF and password, in that
            // order.
            var campos = Todos<Entry>(login).ToList();
            campos[0].Text = cpf;
            campos[1].Text = senha;
            Tocar("ENTRAR");
            // The main page turns into the menu page only after a sign-in succeeds.
            Esperar(() => Application.Current.MainPage is FlyoutPage);
            return (FlyoutPage)Application.Current.MainPage;
        }

        public static void Menu(string titulo)
        {
            // This needs a signed-in session, since the cast fails unless the main page is already
            // the menu page.
            var menu = (FlyoutPage)Application.Current.MainPage;
            Escolher<ItemMenu>(Todos<ListView>(menu.Flyout).Single(), i => i.Titulo == titulo);
        }
    }
}
