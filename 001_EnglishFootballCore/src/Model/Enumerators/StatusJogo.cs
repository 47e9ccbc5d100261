namespace EnglishFootball.Core.Model.Enumerators
{
    /// <summary>
    /// Match status codes as the feed gives them in S.
    /// </summary>
    public enum StatusJogo
    {
        NotStarted = 0,
        FirstHalf = 1,
        SecondHalf = 2,
        Break = 3,
        Finalized = 4,
        InProgress = 5
    }
}
