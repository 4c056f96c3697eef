namespace S4EMobile.Associado.Pages
{
    /// <summary>
    /// What a beneficiaries page is opened for.
    /// </summary>
    public enum AcoesDependente
    {
        Listar,
        Incluir,
        editarDependente,
        excluirDependente,
        CarteiraVirtual,
        DetalheDependente,
        Boleto,
        Cobertura
    }
}
