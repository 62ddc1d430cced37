namespace RenteRo
{
    /// <summary>
    /// What this installation is. The numbers are the ones saved under "ApplicationType".
    /// </summary>
    public enum InstallationType
    {
        ParentDevice = 0,
        ChildDevice = 1,
        Unconfigured
    }
}
