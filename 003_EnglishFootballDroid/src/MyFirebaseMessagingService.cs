/*
 * Turns incoming Firebase messages into local Android notifications. OnMessageReceived reads
 * either the notification payload or the data keys. SendNotification then picks a channel and a
 * target activity from the message type, attaching JSON-serialized model objects as intent extras
 * where needed. Last, it builds the notification, optionally with a downloaded image, and posts it
 * under a random id. Both methods wrap everything in try/catch, so a failure anywhere yields no
 * notification.
 */
using System;
using System.Collections.ObjectModel;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using AndroidX.Core.App;
using EnglishFootball.Core.Model;
using EnglishFootball.Core.ViewModel;
using EnglishFootball.Droid.Views;
using Firebase.Messaging;
using Java.Net;
using MvvmCross;
using Newtonsoft.Json;
using static AndroidX.Core.App.NotificationCompat;

namespace EnglishFootball.Droid
{
	[Service(Exported = false), IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
	[Preserve(AllMembers = true)]
	public class MyFirebaseMessagingService : FirebaseMessagingService
	{
		MainViewModel _MainViewModel;
		const string TAG = "MyFirebaseMsgService";

		public override void OnMessageReceived(RemoteMessage message)
		{
			try
			{
				if (message.GetNotification() != null)
				{
					// The type passed is empty, so SendNotification falls through to its last
					// branch: general channel, order 5, opening MainView.
					this.SendNotification("EnglishFootball", message.GetNotification().Body, string.Empty, string.Empty, null, null, null);
				}
				else
				{
					// Indexing Data throws on a missing key, so tpmsg, msg and title (and urlnews
					// for news) are required; the outer catch then drops the whole message silently.
					var tipoMessage = message.Data["tpmsg"];
					var urlNews = tipoMessage.Equals("news") ? message.Data["urlnews"] : null;
					var messageBody = message.Data["msg"];
					var titulo = message.Data["title"];
					var imageURI = message.Data.ContainsKey("image") ? message.Data["image"] : string.Empty;
					// Team names are split on commas only; SendNotification trims each one before
					// matching.
					var teams = message.Data.ContainsKey("teams") ? message.Data["teams"].Split(',') : null;
					// For externalLink the "link" key is indexed directly, so its absence throws
					// like the required keys.
					var link = tipoMessage.Equals("externalLink") && message.Data["link"] != null ? message.Data["link"] : null;

					this.SendNotification(titulo, messageBody, tipoMessage, urlNews, teams, link, imageURI);
				}
			}
			catch (Exception)
			{
			}

		}

		private void SendNotification(string titulo, string msg, string tipoMessage, string urlNews, string[] teams, string link, string imageURI)
		{
			try
			{
				Intent intent;
				string channelId, channelName;
				int channelOrder;

				// The news item is serialized to JSON with Pn set and the current time formatted
				// as the date, so NoticiaItemActivity can show it straight from the extra.
				if (tipoMessage.Equals("news") && !string.IsNullOrEmpty(urlNews))
				{
					channelOrder = 1;
					channelName = channelId = "Notícias";
					var noticia = new Noticia
					{
						C = string.Empty,
						I = string.Empty,
						T = msg,
						L = urlNews,
						D = string.Format("{0:ddd, d MMM, HH:mm}", DateTime.Now),
						ImageVisibility = true,
						Tp = "news",
						Pn = true,
					};

					intent = new Intent(this, typeof(NoticiaItemActivity));
					intent.PutExtra("NoticiaItem", JsonConvert.SerializeObject(noticia));
				}
				else if (tipoMessage.Equals("gameAlerts") || tipoMessage.Equals("lineups"))
				{
					channelOrder = 2;
					channelName = channelId = "Notificações de gols";

					ObservableCollection<Time> ListaClassificacao = null;
					ObservableCollection<Jogo> jogos = null;
					Jogo SelectedJogo = null;

					// At least two team names are needed. A fresh MainViewModel(true) supplies the
					// standings and games, and the loop keeps the last game whose T1 and T2 equal
					// the trimmed first and second names.
					if (teams != null && teams.Length > 1)
					{
						_MainViewModel = new MainViewModel(true);
						ListaClassificacao = _MainViewModel.Classificacao;
						jogos = _MainViewModel.Jogos;

						foreach (var item in jogos)
						{
							if (item.T1.Equals(teams[0].Trim()) && item.T2.Equals(teams[1].Trim()))
							{
								SelectedJogo = item;
							}
						}
					}

					// With no matching game, or fewer than two teams, the notification just opens
					// MainView.
					if (SelectedJogo != null)
					{
						SelectedJogo.Pn = true;

						intent = new Intent(this, typeof(JogoActivity));
						intent.PutExtra("ObjClassificacao", JsonConvert.SerializeObject(ListaClassificacao));
						intent.PutExtra("ObjJogo", JsonConvert.SerializeObject(SelectedJogo));
					}
					else
					{
						intent = new Intent(this, typeof(MainView));
					}
				}
				else if (tipoMessage.Equals("classificaoRodada"))
				{
					channelOrder = 3;
					channelName = channelId = "Notificações de fim da rodada";
					// When the data had no "teams" key, teams is null and this line throws, so the
					// catch ends the method without posting anything.
					var team = teams[0];

					if (!string.IsNullOrEmpty(team))
					{
						intent = new Intent(this, typeof(TimeActivity));
						intent.PutExtra("TimeItem", team);
						intent.PutExtra("Pn", "true");
					}
					else
					{
						intent = new Intent(this, typeof(MainView));
					}
				}
				else if (tipoMessage.Equals("externalLink"))
				{
					channelOrder = 4;
					channelName = channelId = "Notificações gerais";

					Android.Net.Uri uri = Android.Net.Uri.Parse(link);
					intent = new Intent(Intent.ActionView, uri);
				}
				else
				{
					channelOrder = 5;
					channelName = channelId = "Notificações gerais";
					intent = new Intent(this, typeof(MainView));
				}

				// The same random number is the PendingIntent request code and the notification
				// id. Each message therefore gets its own entry and pending intent instead of
				// replacing the last one.
				var RandomId = new Random().Next();
				intent.AddFlags(ActivityFlags.ClearTop);

				PendingIntent pendingIntent = null;

				// From Android M on, the pending intent is also marked immutable.
				if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
				{
					pendingIntent = PendingIntent.GetActivity(this, RandomId, intent, PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable);
				}
				else
				{
					pendingIntent = PendingIntent.GetActivity(this, RandomId, intent, PendingIntentFlags.UpdateCurrent);
				}
				var bigTextStyle = new Notification.BigTextStyle();
				bigTextStyle.BigText(msg);

				NotificationCompat.Builder builder;

				// From Android O the channel decides importance. Older versions have no channels,
				// so priority and sound are set on the builder itself.
				if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
				{
					builder = new NotificationCompat.Builder(this, channelId);
				}
				else
				{
					builder = new NotificationCompat.Builder(this);
					builder.SetPriority(NotificationCompat.PriorityMax);
					builder.SetDefaults((int)NotificationDefaults.Sound);
				}

				var inboxStyle = new Notification.InboxStyle();
				inboxStyle.AddLine(msg);

				builder.SetContentTitle(titulo);
				builder.SetContentText(msg);
				builder.SetSmallIcon(Resource.Drawable.notification_icon);
				builder.SetAutoCancel(true);
				builder.SetContentIntent(pendingIntent);
				// The channel id doubles as the group key, and each posted notification is marked
				// as its group's summary.
				builder.SetGroup(channelId);
				builder.SetGroupSummary(true);
				builder.SetShowWhen(true);

				if (string.IsNullOrEmpty(imageURI))
				{
					builder.SetLargeIcon(BitmapFactory.DecodeResource(Resources, Resource.Drawable.ic_launcher));
				}
				else
				{
					// The image is fetched synchronously over HttpURLConnection on the calling
					// thread. The decoded bitmap becomes both the large icon and the expanded
					// picture, with msg as its summary.
					var imageUri = new URL(imageURI);
					var connection = (HttpURLConnection)imageUri.OpenConnection();
					connection.DoInput = true;
					connection.Connect();
					var input = connection.InputStream;
					var myBitmap = BitmapFactory.DecodeStream(input);

					var bigStyle = new BigPictureStyle().BigPicture(myBitmap).SetSummaryText(msg);

					builder.SetLargeIcon(myBitmap);
					connection.Dispose();
					builder.SetStyle(bigStyle);
				}

				var notificationManager = NotificationManager.FromContext(this);
				if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
				{
					// Types 4 and 5 share one channel id and so one channel and group. Android
					// accepts re-creating an existing channel, so this runs for every message.
					NotificationChannel channel = new NotificationChannel(channelId, channelName, NotificationImportance.High);
					notificationManager.CreateNotificationChannel(channel);
					builder.SetChannelId(channelId);
				}

				if (notificationManager != null)
				{
					notificationManager.Notify(RandomId, builder.Build());
				}
			}
			catch (Exception)
			{
			}

		}

	}
}
