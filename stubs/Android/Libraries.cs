// Stand-ins for the app's other Android libraries, each only as far as the app names it:
// Firebase (analytics: silent unless the device is verbose; instance id: a token made once per
// install in the device's own state folder; messaging: services and messages), Google Mobile Ads
// (banner and interstitial requests, printed), Plugin.InAppBilling (answers unpaid: no purchases,
// unless a test sets some), Plugin.CurrentActivity, Plugin.Share (printed), Azure Notification
// Hubs (registrations printed and recorded), FFImageLoading's MvxCachedImageView and Java.Lang's
// char sequence.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.StandIn;

namespace Firebase.Analytics
{
    public sealed class FirebaseAnalytics
    {
        private FirebaseAnalytics() { }

        public static FirebaseAnalytics GetInstance(Context context) => new();

        public void LogEvent(string name, Bundle parameters) => Device.Current.Trace($"analytics: {name} ({parameters})");

        public static class Param
        {
            public const string ItemId = "item_id";
            public const string ItemName = "item_name";
        }

        public static class Event
        {
            public const string SelectContent = "select_content";
        }
    }
}

namespace Firebase.Iid
{
    public sealed class FirebaseInstanceId
    {
        private FirebaseInstanceId() { }

        public static FirebaseInstanceId Instance { get; } = new();

        /// <summary>This install's token, kept in the device's state folder ($XDG_DATA_HOME/AndroidDevice/&lt;package&gt;).</summary>
        public string Token => File.Exists(TokenFile) ? File.ReadAllText(TokenFile) : null;

        private static string TokenFile => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData,
            Environment.SpecialFolderOption.DoNotVerify), "AndroidDevice", Device.Current.Resources.PackageName, "firebase-token");

        /// <summary>On the first launch of an install Firebase makes the token and tells the app's instance id service.</summary>
        internal void EnsureToken(Device device)
        {
            if (Token != null) return;
            Directory.CreateDirectory(Path.GetDirectoryName(TokenFile));
            File.WriteAllText(TokenFile, "token-" + Guid.NewGuid().ToString("N"));
            device.Print("device: Firebase made a token for this install");
            device.TokenRefreshed();
        }
    }

    public class FirebaseInstanceIdService : Service
    {
        public virtual void OnTokenRefresh() { }
    }
}

namespace Firebase.Messaging
{
    public class FirebaseMessagingService : Service
    {
        public virtual void OnMessageReceived(RemoteMessage message) { }
    }

    public class RemoteMessage
    {
        private readonly string _body;

        internal RemoteMessage(Dictionary<string, string> data, string notificationBody)
        {
            Data = data;
            _body = notificationBody;
        }

        /// <summary>The data fields; reading a missing key throws KeyNotFoundException, as the bound Java map does.</summary>
        public IDictionary<string, string> Data { get; }

        public Notification GetNotification() => _body == null ? null : new Notification(_body);

        public class Notification
        {
            internal Notification(string body) => Body = body;

            public string Body { get; }
        }
    }
}

namespace Android.Gms.Ads
{
    public class AdView : Android.Views.View
    {
        internal AdView() { }

        internal bool Requested { get; private set; }

        public void LoadAd(AdRequest request)
        {
            Requested = true;
            Device.Current.Record(Device.Current.AdRequests, "banner", "ad banner requested");
        }
    }

    /// <summary>An interstitial: LoadAd prints the request; the stand-in ad loads at once (on the main loop), and Show prints it.</summary>
    public class InterstitialAd
    {
        public InterstitialAd(Context context) { }

        public string AdUnitId { get; set; }
        public AdListener AdListener { get; set; }
        public bool IsLoaded { get; private set; }

        public void LoadAd(AdRequest request)
        {
            Device.Current.Record(Device.Current.AdRequests, "interstitial", $"interstitial ad requested ({AdUnitId})");
            Device.Current.Post(() =>
            {
                IsLoaded = true;
                AdListener?.OnAdLoaded();
            });
        }

        public void Show() => Device.Current.Print("interstitial ad shown");
    }

    public class AdListener
    {
        public virtual void OnAdLoaded() { }
    }

    public class AdRequest
    {
        private AdRequest() { }

        public class Builder
        {
            public AdRequest Build() => new();
        }
    }
}

namespace Plugin.InAppBilling
{
    public enum ItemType
    {
        InAppPurchase,
    }

    public class InAppBillingPurchase
    {
        public string ProductId { get; internal set; }
    }

    public interface IInAppBilling
    {
        Task<bool> ConnectAsync(bool enablePendingPurchases = true);
        Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType);
        Task DisconnectAsync();
    }

    public static class CrossInAppBilling
    {
        public static IInAppBilling Current { get; } = new Store();

        /// <summary>TEST ONLY: product ids the stand-in store reports as bought. Empty (unpaid) unless a test adds one.</summary>
        public static List<string> TestOnlyPurchasedProductIds { get; } = new();

        private sealed class Store : IInAppBilling
        {
            public Task<bool> ConnectAsync(bool enablePendingPurchases = true) => Task.FromResult(true);

            public Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType) =>
                Task.FromResult<IEnumerable<InAppBillingPurchase>>(TestOnlyPurchasedProductIds.Select(id => new InAppBillingPurchase { ProductId = id }).ToList());

            public Task DisconnectAsync() => Task.CompletedTask;
        }
    }
}

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Activity Activity { get; set; }
    }

    public static class CrossCurrentActivity
    {
        public static ICurrentActivity Current { get; } = new Holder();

        private sealed class Holder : ICurrentActivity
        {
            public Activity Activity { get; set; }
        }
    }
}

namespace Plugin.Share.Abstractions
{
    public class ShareMessage
    {
        public string Title { get; set; }
        public string Text { get; set; }
    }

    public interface IShare
    {
        Task<bool> Share(ShareMessage message);
    }
}

namespace Plugin.Share
{
    public static class CrossShare
    {
        public static Abstractions.IShare Current { get; } = new Sheet();

        /// <summary>The share sheet: printed and recorded as the shared text.</summary>
        private sealed class Sheet : Abstractions.IShare
        {
            public Task<bool> Share(Abstractions.ShareMessage message)
            {
                Device.Current.Record(Device.Current.Shares, message.Text, $"share: {message.Title}: {message.Text}");
                return Task.FromResult(true);
            }
        }
    }
}

namespace WindowsAzure.Messaging
{
    public class NotificationHub
    {
        private readonly string _name;

        public NotificationHub(string notificationHubPath, string connectionString, Context context) => _name = notificationHubPath;

        /// <summary>Records the device token's registration with its tags.</summary>
        public void Register(string pnsHandle, params string[] tags) => Device.Current.RegisterWithHub(_name, pnsHandle, tags);
    }
}

namespace FFImageLoading.Cross
{
    public class MvxCachedImageView : Android.Widget.ImageView
    {
        private string _imagePath;

        internal MvxCachedImageView() { }

        /// <summary>A URL or "res:name"; the screen shows the file or drawable name.</summary>
        public string ImagePath
        {
            get => _imagePath;
            set
            {
                _imagePath = value;
                Image = value == null ? null : value.StartsWith("res:") ? value.Substring(4) : value.Substring(value.LastIndexOf('/') + 1);
            }
        }
    }
}

namespace Java.Lang
{
    public interface ICharSequence
    {
    }

    public sealed class String : ICharSequence
    {
        private readonly string _value;

        public String(string value) => _value = value;

        public override string ToString() => _value;
    }
}
