/*
 * Shows one row per chat thread, built from the thread's LastMessage: the sender's photo and name,
 * a preview text or photo marker, and a date label. GetView stores the current thread in
 * objChatThread and reuses or inflates a row whose holder sits in the view's Tag. It then writes
 * the row position into the Tags of the row layout and the avatar. Tapping the row opens
 * MessageDetailActivity for that thread, and tapping the avatar shows the sender's profile image
 * full screen.
 */
using Android.App;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace CalleZo.Droid
{
	public class MessageThreadsAdapter : BaseAdapter<ChatThread>
	{
		Activity _activity;
		List<ChatThread> _listChatThread;
		ChatThread objChatThread;
		/// <summary>
		/// Filled from the activity's default display each time a row is inflated, and used to size
		/// the name field.
		/// </summary>
		DisplayMetrics metrics = new DisplayMetrics();
		public MessageThreadsAdapter(Activity activity, List<ChatThread> listChatThread)
		{
			this._activity = activity;
			_listChatThread = listChatThread;
		}

		public override long GetItemId(int position)
		{
			return position;
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			objChatThread = _listChatThread[position];
			View view = convertView;
			try
			{
				MessageThreadHolder holder = null;
				if (view != null)
				{
					holder = view.Tag as MessageThreadsAdapter.MessageThreadHolder;
				}

				// A null holder covers both a new row and a recycled view whose Tag is not a
				// MessageThreadHolder.
				if (holder == null)
				{
					holder = new MessageThreadHolder();
					view = LayoutInflater.From(_activity).Inflate(Resource.Layout.row_chatthreads, null);
					holder.imgUserTo = view.FindViewById<ImageView>(Resource.Id.imgUserTo);
					holder.txtUserTo = view.FindViewById<TextView>(Resource.Id.txtUserTo);
					holder.txtlastChatDetail = view.FindViewById<TextView>(Resource.Id.txtlastChatDetail);
					holder.txtlastMessageDate = view.FindViewById<TextView>(Resource.Id.txtlastMessageDate);
					holder.lytMsgThread = view.FindViewById<LinearLayout>(Resource.Id.lytMsgThread);
					holder.txtView_lastchatimgFontAwesome = view.FindViewById<TextView>(Resource.Id.txtView_lastchatimgFontAwesome);
					holder.txtUserTo.SetTypeface(FontFactory.GetRobotoMedium(_activity),
								 TypefaceStyle.Bold);
					holder.txtlastChatDetail.SetTypeface(FontFactory.GetRobotoLight(_activity),
								 TypefaceStyle.Normal);
					holder.txtlastMessageDate.SetTypeface(FontFactory.GetRobotoLight(_activity),
								 TypefaceStyle.Normal);
					// This view uses the FontAwesome typeface with the string looked up as
					// "Camera", and it is shown only for image previews.
					holder.txtView_lastchatimgFontAwesome.SetTypeface(FontFactory.GetFontAwesome(_activity), TypefaceStyle.Normal); holder.txtView_lastchatimgFontAwesome.Text
									= Strings.GetString("Camera");

					// The ripple gets a colour list with a single enabled state, so every enabled
					// row ripples in the one parsed colour. The layout background must be a
					// RippleDrawable for this cast.
					RippleDrawable rd = (RippleDrawable)holder.lytMsgThread.Background;
					int[][] states = new int[][] {
						new int[] { Android.Resource.Attribute.StateEnabled } // enabled 
                    };
					int[] colors = new int[] {
						Color.ParseColor("#f5f0f0")
					};
					ColorStateList ptt = new ColorStateList(states, colors);
					rd.SetColor(ptt);

					_activity.WindowManager.DefaultDisplay.GetMetrics(metrics);
					// The name width is the screen width in pixels minus 120, for example 960 on a
					// 1080-pixel display.
					holder.txtUserTo.SetMaxWidth(metrics.WidthPixels - 120);
					holder.lytMsgThread.Click += lytMsgThread_Click;
					{
						// Removing the handler before adding it keeps exactly one avatar handler
						// on the view.
						holder.imgUserTo.Click -= Holder_imgUserTo_Click;
						holder.imgUserTo.Click += Holder_imgUserTo_Click;
					}
					view.Tag = holder;
				}

				// Image messages show the photo icon and a localized photo label instead of the
				// message text.
				if (objChatThread.LastMessage.Type == MessageType.Image)
				{
					holder.txtView_lastchatimgFontAwesome.Visibility = ViewStates.Visible;
					holder.txtlastChatDetail.Text = _activity.Resources.GetString(Resource.String.photo_text);
				}
				else
				{
					holder.txtView_lastchatimgFontAwesome.Visibility = ViewStates.Gone;
					holder.txtlastChatDetail.Text = objChatThread.LastMessage.Message;
				}

				if (objChatThread != null)
				{

					if (!string.IsNullOrEmpty(objChatThread.LastMessage.By.LocalProfileUrl))
					{
						Utils.SetRemoteImage(holder.imgUserTo, objChatThread.LastMessage.By.LocalProfileUrl, true, true, Android.Support.V4.Content.ContextCompat.GetDrawable(_activity, Resource.Drawable.placeholder_userprofile), 100, 0, 3);

					}
					else
					{
						Utils.SetPlaceHolder(_activity, holder.imgUserTo);
					}
					if (!string.IsNullOrEmpty(objChatThread.LastMessage.By.Name))
					{
						holder.txtUserTo.Text = objChatThread.LastMessage.By.Name;
					}

					// Today's messages show a relative time. Otherwise the row shows the yesterday
					// label when the date part, after ToLocalTime, equals yesterday's date, and
					// month/day/year in all other cases.
					if (objChatThread.LastMessage.CreatedDate.Date == DateTime.Now.Date)
					{
						holder.txtlastMessageDate.Text = Utility.GetRelativeTimeComment(objChatThread.LastMessage.CreatedDate);
					}
					else
					{
						var date1 = objChatThread.LastMessage.CreatedDate.Date.ToLocalTime();
						if (date1 == DateTime.Now.AddDays(double.Parse("-1")).Date)
						{
							holder.txtlastMessageDate.Text = _activity.Resources.GetString(Resource.String.yesterday_text);
						}
						else
						{
							holder.txtlastMessageDate.Text = objChatThread.LastMessage.CreatedDate.ToString("MM/dd/yyyy");

						}
					}
				}

				// Positions are rewritten on every bind so the click handlers, attached once, act
				// on the row now shown.
				holder.lytMsgThread.Tag = position;
				holder.imgUserTo.Tag = position;
			}
			catch (System.Exception ex)
			{
				Utility.LogException(ex);
			}
			return view;
		}

		/// <summary>
		/// Looks up the thread by the avatar's Tag position and hands the last sender's local
		/// profile URL to Utils.ToFullScreen.
		/// </summary>
		void Holder_imgUserTo_Click(object sender, EventArgs e)
		{
			try
			{
				ImageView _linearLayout = (ImageView)sender;
				int _position = (int)_linearLayout.Tag;

				ChatThread objItem = _listChatThread[_position];
				if (objItem != null)
				{
					Utils.ToFullScreen(_activity, objItem.LastMessage.By.LocalProfileUrl);
				}
			}
			catch (System.Exception ex)
			{
				Utility.LogException(ex);
			}

		}

		public override int Count
		{
			get
			{
				return _listChatThread.Count;
			}
		}

		/// <summary>
		/// Returns null instead of throwing when no list is held.
		/// </summary>
		public override ChatThread this[int index]
		{
			get
			{
				if (_listChatThread != null)
				{
					return _listChatThread[index];
				}
				else
				{
					return null;
				}
			}
		}
		private class MessageThreadHolder : Java.Lang.Object
		{
			public TextView txtUserTo { get; set; }
			public TextView txtlastMessageDate { get; set; }
			public TextView txtlastChatDetail { get; set; }
			public ImageView imgUserTo { get; set; }
			public LinearLayout lytMsgThread { get; set; }
			public TextView txtView_lastchatimgFontAwesome { get; set; }
		}
		/// <summary>
		/// Passes the thread id and the last message's sender, serialized to JSON, to the detail
		/// screen, then plays the enter animation once the activity has been started.
		/// </summary>
		void lytMsgThread_Click(object sender, EventArgs e)
		{
			try
			{
				LinearLayout _linearLayout = (LinearLayout)sender;
				int _position = (int)_linearLayout.Tag;
				ChatThread item = _listChatThread[_position];

				Android.Content.Intent intent = new Android.Content.Intent(_activity, typeof(MessageDetailActivity));
				intent.PutExtra("MsgThreadId", item.MessageThreadId);
				intent.PutExtra("User", JsonConvert.SerializeObject(item.LastMessage.By));
				_activity.StartActivity(intent);
				Utils.EnterAnim(_activity);
			}
			catch (System.Exception ex)
			{
				Utility.LogException(ex);
			}
		}
	}
}
