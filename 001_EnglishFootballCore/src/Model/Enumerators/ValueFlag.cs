namespace EnglishFootball.Core.Model.Enumerators
{
    /// <summary>
    /// Status values set on a match that the feed gives without one.
    /// </summary>
    public enum ValueFlag
    {
        Null = 0,
        Finalizado = 4
    }
}
