// The phone's launcher (host example): starts the stand-in platform and the app, and prints the page shown.
using System;
using Aparelho;
using Associado.EvroVan.Forms;

var app = Telefone.Abrir(() => new App());
Console.WriteLine($"{app.MainPage.GetType().Name} > {Telefone.PaginaAtual.GetType().Name}");
