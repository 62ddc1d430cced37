namespace RenteRo
{
    /// <summary>
    /// The themes Settings.SetTheme can apply.
    /// </summary>
    public enum Theme
    {
        Light
    }
}
