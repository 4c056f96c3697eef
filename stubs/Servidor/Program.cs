// Stand-in for the operator's web service (webApi / webApiV2): minimal API seeded from dados.json, state in memory.
using System.Collections.Concurrent;
using System.Text.Json;

var builder = WebApplication.CreateBuilder(args);
// Keep output property names exactly as declared (reading stays case-insensitive).
builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = null);
var app = builder.Build();

var db = JsonSerializer.Deserialize<Dados>(
    File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "dados.json")), JsonSerializerOptions.Web);
var sessoes = new ConcurrentDictionary<string, string>(); // token -> user CPF

IResult Erro(int status, string mensagem) => Results.Json(new { mensagem }, statusCode: status);
IResult Invalida() => Erro(401, "Sessão inválida.");
Beneficiario Benef(string cpf) => db.Contratos.SelectMany(c => c.Beneficiarios).FirstOrDefault(b => b.Cpf == cpf);
Contrato ContratoDe(string cpf) => db.Contratos.FirstOrDefault(c => c.Beneficiarios.Any(b => b.Cpf == cpf));
Plano PlanoDe(Contrato c) => db.Planos.First(p => p.Id == c.Plano);
string Nome(List<Item> lista, int id) => lista.FirstOrDefault(x => x.Id == id)?.Nome;
// Signed-in user and their contract from the "Token" header, or (null, null).
(Usuario, Contrato) Ctx(HttpRequest r) => sessoes.TryGetValue(r.Headers["Token"].ToString(), out var cpf)
    ? (db.Usuarios.First(u => u.Cpf == cpf), ContratoDe(cpf)) : (null, null);

// webApi
var v1 = app.MapGroup("/mobile/UsuarioPlano.svc");

v1.MapPost("/Autenticar", (LoginReq r) =>
{
    var u = db.Usuarios.FirstOrDefault(x => x.Cpf == Digitos(r.Login) && x.Senha == r.Senha);
    if (u == null) return Erro(401, "CPF ou senha inválidos.");
    var b = Benef(u.Cpf);
    var token = Guid.NewGuid().ToString("N");
    sessoes[token] = u.Cpf;
    return Results.Ok(new { codigoUsuario = ContratoDe(u.Cpf).Codigo, codigoDependente = b.CodigoDependente,
        codigoGrauParentesco = b.Parentesco, tokenSessao = token, nome = b.Nome });
});

v1.MapGet("/Dependentes", (HttpRequest req) =>
{
    var (u, c) = Ctx(req);
    if (u == null) return Invalida();
    return Results.Ok(c.Beneficiarios.Select(b => new { id = b.CodigoDependente, nome = b.Nome, cpf = Formatar(b.Cpf),
        parentesco = Nome(db.Parentescos, b.Parentesco), NomeSituacaoHistorico = Nome(db.Situacoes, b.Situacao) }));
});

v1.MapPost("/ValidarUsuario", (ValidarReq r) =>
{
    var cpf = Digitos(r.Cpf);
    var u = db.Usuarios.FirstOrDefault(x => x.Cpf == cpf);
    var b = Benef(cpf);
    var ok = u != null && b != null && b.Nascimento.Date == r.DataNascimento.Date && !string.IsNullOrEmpty(r.PrimeiroNome)
        && string.Equals(b.Nome.Split(' ')[0], r.PrimeiroNome, StringComparison.OrdinalIgnoreCase);
    if (ok) u.Senha = r.PrimeiroNome[0] + cpf[..3];
    return ok;
});

v1.MapPost("/TrocarSenha", (TrocaReq r) =>
{
    var u = db.Usuarios.FirstOrDefault(x => x.Cpf == Digitos(r.Login));
    if (u == null || u.Senha != r.SenhaAtual) return Erro(400, "Senha atual inválida.");
    if (string.IsNullOrEmpty(r.NovaSenha)) return Erro(400, "Informe a nova senha.");
    u.Senha = r.NovaSenha;
    return Results.Ok(true);
});

// webApiV2
var v2 = app.MapGroup("/v2/api");

v2.MapGet("/Carteira", (HttpRequest req, string cpf = null) =>
{
    var (u, c) = Ctx(req);
    if (u == null) return Invalida();
    var alvo = Digitos(cpf);
    if (alvo == "") alvo = u.Cpf;
    var b = c.Beneficiarios.FirstOrDefault(x => x.Cpf == alvo);
    if (b == null) return Erro(404, "Beneficiário não encontrado.");
    var p = PlanoDe(c);
    var dependente = new { codigoDependente = b.CodigoDependente, nomeDependente = b.Nome, dataNascimento = b.Nascimento,
        numeroCarteira = b.Carteira, dataAssinaturaContrato = b.Assinatura, NomeANS = p.NomeANS, numeroCns = b.Cns,
        numeroCpfDependente = Formatar(b.Cpf), abrangencia = p.Abrangencia };
    return Results.Ok(new { dados = new[] { new { nome = c.Beneficiarios.FirstOrDefault(x => x.Parentesco == 1)?.Nome,
        nomeFantasiaDaEmpresa = c.Empresa, dependentes = new[] { dependente } } } });
});

v2.MapGet("/Responsavel", (HttpRequest req) =>
{
    var (u, _) = Ctx(req);
    return u == null ? Invalida() : Results.Ok(u.Responsavel);
});

v2.MapGet("/Plano", (HttpRequest req) =>
{
    var (u, c) = Ctx(req);
    if (u == null) return Invalida();
    var p = PlanoDe(c);
    return Results.Ok(new[] { new { Id = p.Id, Nome = p.NomeANS } });
});

v2.MapGet("/GrausParentesco", (HttpRequest req) =>
    Ctx(req).Item1 == null ? Invalida() : Results.Ok(db.Parentescos.Where(x => x.Id != 1)));

v2.MapGet("/Ufs", (HttpRequest req) =>
    Ctx(req).Item1 == null ? Invalida() : Results.Ok(db.Ufs.Select(x => new { Id = x.Id, Nome = x.Sigla })));

v2.MapGet("/Cidades", (HttpRequest req, string uf = null) =>
    Ctx(req).Item1 == null ? Invalida()
        : Results.Ok(db.Ufs.FirstOrDefault(x => x.Id.ToString() == uf)?.Cidades ?? []));

v2.MapPost("/Dependente", (IncluirDependente r) =>
{
    if (r.Token == null || !sessoes.TryGetValue(r.Token, out var cpfSessao)) return Invalida();
    var falta = string.IsNullOrWhiteSpace(r.NomeDependente) ? "nomeDependente"
        : r.CodigoGrauParentesco <= 0 ? "codigoGrauParentesco"
        : string.IsNullOrWhiteSpace(r.Sexo) ? "sexo"
        : string.IsNullOrWhiteSpace(r.NumeroCpfDependente) ? "numeroCpfDependente"
        : string.IsNullOrWhiteSpace(r.NomeMaeDependente) ? "nomeMaeDependente"
        : r.CodigoPlano <= 0 ? "codigoPlano" : null;
    if (falta != null) return Erro(400, $"Campo obrigatório não informado: {falta}.");
    var cpf = Digitos(r.NumeroCpfDependente);
    if (!CpfValido(cpf)) return Erro(400, "CPF inválido.");
    lock (db)
    {
        if (Benef(cpf) != null) return Erro(400, "CPF já cadastrado.");
        var c = ContratoDe(cpfSessao);
        var codigo = c.Beneficiarios.Max(b => b.CodigoDependente) + 1;
        c.Beneficiarios.Add(new Beneficiario(codigo, r.NomeDependente, cpf, r.DataNascimento, r.DataAssinaturaContrato,
            r.NumeroCns, $"{c.Codigo:D7}{codigo:D6}", r.CodigoGrauParentesco, 16)); // 16 = "Aguardando análise"
    }
    return Results.Ok(true);
});

v2.MapGet("/Token/{codigoDependente}", (HttpRequest req, int codigoDependente) =>
{
    var (u, c) = Ctx(req);
    if (u == null) return Invalida();
    if (!c.Beneficiarios.Any(b => b.CodigoDependente == codigoDependente)) return Erro(404, "Beneficiário não encontrado.");
    var agora = DateTime.Now; // validity in whole seconds
    var validade = new DateTime(agora.Ticks - agora.Ticks % TimeSpan.TicksPerSecond).AddHours(24);
    return Results.Ok(new { token = Random.Shared.Next(0, 1000000).ToString("D6"), validade });
});

v2.MapGet("/Cobertura/{codigoDependente}", (HttpRequest req, int codigoDependente) =>
{
    var (u, c) = Ctx(req);
    if (u == null) return Invalida();
    var b = c.Beneficiarios.FirstOrDefault(x => x.CodigoDependente == codigoDependente);
    if (b == null) return Erro(404, "Beneficiário não encontrado.");
    return Results.Ok(PlanoDe(c).Carencias.Select(x => new { grupo = x.Grupo, liberacao = b.Assinatura.Date.AddDays(x.Dias) }));
});

app.Run();

static string Digitos(string s) => new((s ?? "").Where(char.IsDigit).ToArray());
static string Formatar(string cpf) => ulong.Parse(cpf).ToString(@"000\.000\.000\-00");

// Brazilian CPF rule: 11 digits, not all equal, two mod-11 check digits.
static bool CpfValido(string c)
{
    if (c.Length != 11 || c.Distinct().Count() == 1) return false;
    for (var n = 9; n <= 10; n++)
    {
        var soma = 0;
        for (var i = 0; i < n; i++) soma += (c[i] - '0') * (n + 1 - i);
        if (c[n] - '0' != soma * 10 % 11 % 10) return false;
    }
    return true;
}

// Seed data (dados.json)
record Item(int Id, string Nome);
record Carencia(string Grupo, int Dias);
record Plano(int Id, string NomeANS, string Abrangencia, List<Carencia> Carencias);
record Uf(int Id, string Sigla, List<Item> Cidades);
record Beneficiario(int CodigoDependente, string Nome, string Cpf, DateTime Nascimento, DateTime Assinatura,
    string Cns, string Carteira, int Parentesco, int Situacao);
record Contrato(int Codigo, string Empresa, int Plano, List<Beneficiario> Beneficiarios);
class Usuario { public string Cpf { get; set; } public string Senha { get; set; } public bool Responsavel { get; set; } }
record Dados(List<Item> Situacoes, List<Item> Parentescos, List<Plano> Planos, List<Uf> Ufs,
    List<Contrato> Contratos, List<Usuario> Usuarios);

// Request bodies (other fields the app sends are ignored)
record LoginReq(string Login, string Senha);
record ValidarReq(string Cpf, DateTime DataNascimento, string PrimeiroNome, string Email);
record TrocaReq(string Login, string SenhaAtual, string NovaSenha);
record IncluirDependente(string Token, string NomeDependente, int CodigoGrauParentesco, string Sexo, DateTime DataNascimento,
    string NumeroCpfDependente, string NomeMaeDependente, int CodigoPlano, DateTime DataAssinaturaContrato, string NumeroCns);
