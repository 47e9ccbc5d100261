/*
 * Holds shared string constants: the display names of the two leagues, the listen connection
 * string and hub name for Azure Notification Hubs, an interstitial ad unit identifier, and a
 * product identifier.
 */
namespace EnglishFootball.Core
{
    public class MyConstants
    {
        public const string namePrimeiraDivisao = "Premier League";
        public const string nameSegundaDivisao = "Championship";
        public const string ListenConnectionString = "Endpoint=sb://ns-englishfootball.servicebus.windows.net/;SharedAccessKeyName=DefaultListenSharedAccessSignature;SharedAccessKey=<SHARED_ACCESS_KEY>";
        public const string NotificationHubName = "nh-englishfootball";
        public const string idBannerInterstitial = "<ADMOB_INTERSTITIAL_AD_UNIT_ID>";
        public const string productIdRemoveAnuncioParaSempre = "remover_anuncios_englishfootball_parasempre";
    }
}
