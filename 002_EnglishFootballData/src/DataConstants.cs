namespace EnglishFootball.Data
{
    /// <summary>
    /// Base address of the storage account; the services below repeat it literally instead of using
    /// this constant.
    /// </summary>
    public class DataConstants
    {
        public const string StorageBaseUrl = "https://storage-account.example";
    }
}
