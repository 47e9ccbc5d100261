/*
 * Re-registers the device with an Azure Notification Hub whenever Firebase refreshes its
 * instance-id token. OnTokenRefresh passes the application context to RegisterPushNotification.
 * That method builds the hub only when a token exists, then hands off to the async RegisterTags.
 * RegisterTags adds a year-month tag and a general tag to the user's saved tags and registers
 * them.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Firebase.Iid;
using WindowsAzure.Messaging;
using EnglishFootball.Droid;
using System.Threading.Tasks;

namespace EnglishFootball.Droid
{
	[Service(Exported = false), IntentFilter(new[] { "com.google.firebase.INSTANCE_ID_EVENT" })]
	[Android.Runtime.Preserve(AllMembers = true)]
	public class MyFirebaseIIDService : FirebaseInstanceIdService
	{
		const string TAG = "MyFirebaseIIDService";
		NotificationHub hub { get; set; }

		public override void OnTokenRefresh()
		{
			RegisterPushNotification(ApplicationContext);

		}

		public void RegisterPushNotification(Context context)
		{
			string refreshedToken = FirebaseInstanceId.Instance.Token;
			if (!string.IsNullOrEmpty(refreshedToken))
			{
				hub = new NotificationHub(Core.MyConstants.NotificationHubName, Core.MyConstants.ListenConnectionString, context);
				RegisterTags(refreshedToken);
            }
		}


		// Being async void, RegisterPushNotification returns before registration finishes. If
		// GetTagsSetting yields null, nothing is registered, and any exception ends quietly in the
		// empty catch.
		private async void RegisterTags(string token)
		{
			try
			{
				UtilDroid u = new UtilDroid();
				var tags = await u.GetTagsSetting();

				if (tags != null)
				{
					await Task.Run(() =>
					{
						// The tag is an underscore followed by six digits, year then month.
						var yearMonth = string.Format("{0:yyyyMM}", System.DateTime.Now);
						tags.Add("_" + yearMonth);
						tags.Add("geral");
						hub.Register(token, tags.ToArray());
					});
				}
			}
			catch (System.Exception)
			{
			}
		}
	}
}
