namespace RenteRo
{
    /// <summary>
    /// Kind of a touch or device motion sent as MotionParams.
    /// </summary>
    public enum MotionType
    {
        Up,
        Down,
        Shaked
    }
}
