namespace EnglishFootball.Data
{
    /// <summary>
    /// Base address of the storage account; every service builds its addresses from it, so setting
    /// it points the app at another storage server.
    /// </summary>
    public class DataConstants
    {
        public static string StorageBaseUrl = "https://storage-account.example";
    }
}
