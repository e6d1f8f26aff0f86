/*
 * Binds a chat conversation list in which each MessageDetail row is either a date header or a
 * message. GetItemViewType sorts message rows into sent or received by comparing the author's Id
 * with Settings.User.Id. GetView dispatches on that type and first stores the row's ChatMessage in
 * the objChatMsg field. GetViewSender and GetViewReceiver then read that field, so they must only
 * be called from GetView. Each layout caches its child views in a holder kept in the view's Tag,
 * and tapping an image opens ImageGalleryPhotoScaleActivity for the row whose position is kept in
 * the image's Tag.
 */
using System;
using Android.App;
using Android.Views;
using Java.Lang;
using Android.Content.Res;
using System.Collections.Generic;
using Android.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace CalleZo.Droid
{
	public class MessageDetailAdapter : BaseAdapter<MessageDetail>
	{
		List<MessageDetail> _lstMsgDetailItems;
		Activity _context;
		/// <summary>
		/// Message of the row currently being bound. GetView sets it and the sender and receiver
		/// helpers read it, so it is only meaningful during one GetView call.
		/// </summary>
		ChatMessage objChatMsg;
		/// <summary>
		/// Never assigned, so it keeps the default 0. Date rows therefore report view type 0, next
		/// to 1 for Sender and 2 for Reciver.
		/// </summary>
		int View_Date;
		int Sender = 1;
		int Reciver = 2;
		public MessageDetailAdapter(List<MessageDetail> lstMsgDetailItems, Activity context)
		{
			_lstMsgDetailItems = lstMsgDetailItems;
			this._context = context;
		}
		public override long GetItemId(int position)
		{
			return position;
		}

		public override int ViewTypeCount
		{
			get
			{
				// Must cover every value GetItemViewType returns (0, 1 and 2), because the list
				// keeps one recycling pool per view type.
				return 3;
			}
		}
		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			View view = convertView;
			try
			{
				if (GetItemViewType(position) == Sender)
				{
					// A null MessageItem is replaced by an empty ChatMessage so the helpers can
					// still read Type and CreatedDate.
					objChatMsg = _lstMsgDetailItems[position].MessageItem;
					if (objChatMsg == null)
					{
						objChatMsg = new ChatMessage();
					}
					// convertView is passed through unchanged. The list only offers a recycled
					// view of the same view type, so the helper can treat its Tag as a
					// MessageDetailHolder filled for the sender layout.
					view = GetViewSender(position, convertView, parent);
				}
				else if (GetItemViewType(position) == Reciver)
				{
					objChatMsg = _lstMsgDetailItems[position].MessageItem;
					MessageDetailHolder holder = null;
					if (objChatMsg == null)
					{
						objChatMsg = new ChatMessage();
					}
					if (view != null)
					{
						holder = view.Tag as MessageDetailAdapter.MessageDetailHolder;
					}
					view = GetViewReceiver(position, convertView, parent);
				}
				else
				{
					// Date rows use MessageDetail.Date and never touch MessageItem.
					DateTime messageDate = _lstMsgDetailItems[position].Date;
					DateHeaderHolder holder = null;
					if (view != null)
					{
						holder = view.Tag as DateHeaderHolder;
					}
					// A null holder covers both a new row and a recycled view whose Tag is not a
					// DateHeaderHolder. Either case inflates and styles the header once, while a
					// reused header goes straight to setting the text.
					if (holder == null)
					{
						holder = new DateHeaderHolder();
						view = LayoutInflater.From(_context).Inflate(Resource.Layout.row_chat_date, null);
						holder.txtDateHeader = view.FindViewById<TextView>(Resource.Id.txtDateHeader);
						holder.txtDateHeader.SetTypeface(FontFactory.GetRobotoRegular(_context),
									 TypefaceStyle.Normal);
						holder.lytDateSection = view.FindViewById<LinearLayout>(Resource.Id.lytDateSection);
						holder.txtDateHeader.SetTextColor(Utils.TopNavBarForegroundColor);
						// The calendar background is tinted with the nav bar colour using SrcAtop,
						// which keeps the drawable's shape but replaces its colour.
						holder.txtDateHeader.Background = _context.Resources.GetDrawable(Resource.Drawable.txtcalendarview);
						Drawable unwrappedDrawable = holder.txtDateHeader.Background;
						unwrappedDrawable.SetColorFilter(Utils.TopNavBackgroundColor, PorterDuff.Mode.SrcAtop);
						view.Tag = holder;
					}

					// Today and yesterday are decided by calendar date against the device clock,
					// so a message sent just before midnight reads as yesterday a minute later.
					// Older dates print day, month name and year.
					if (messageDate.Date == DateTime.Now.Date)
					{
						holder.txtDateHeader.Text = _context.Resources.GetString(Resource.String.today_text);
					}
					else if (messageDate.Date == DateTime.Now.AddDays(-1).Date)
					{
						holder.txtDateHeader.Text = _context.Resources.GetString(Resource.String.yesterday_text);
					}
					else
					{
						holder.txtDateHeader.Text = messageDate.ToString("dd MMMMM yyyy");
					}
				}
			}
			catch (System.Exception ex)
			{
				// Any failure is logged, and the possibly unbound or null view is still returned.
				Utility.LogException(ex);
			}
			return view;
		}
		private View GetViewReceiver(int position, View convertView, ViewGroup parent)
		{
			View view = convertView;
			try
			{
				MessageDetailHolder holder = null;
				// Holder creation, styling and the click handler happen only for a freshly
				// inflated view, so each view gets the handler once however often it is recycled.
				if (view == null)
				{
					holder = new MessageDetailHolder();
					view = LayoutInflater.From(_context).Inflate(Resource.Layout.row_chat_receiver, null);
					holder.txtReceivedMsg = view.FindViewById<TextView>(Resource.Id._txtReceivedtxt);
					holder.txtReceivedMsgTime = view.FindViewById<TextView>(Resource.Id._txtReceived);
					holder.lytReceivedMsg = view.FindViewById<LinearLayout>(Resource.Id.lytReceivedMsg);
					holder.relReceiveImage = view.FindViewById<RelativeLayout>(Resource.Id.relReceiveImage);
					holder.progressReceiveLodemore = view.FindViewById<ProgressBar>(Resource.Id.progressReceiveLodemore);
					holder.imgReceiveUploaded = view.FindViewById<RadiusImageView>(Resource.Id.imgReceiveUploaded);
					// Received images get radius 15 at the top-left and 80 elsewhere. Sent images
					// mirror this with 15 at the top-right.
					holder.imgReceiveUploaded.RadiusTopLeft = 15;
					holder.imgReceiveUploaded.RadiusBottomLeft = 80;
					holder.imgReceiveUploaded.RadiusBottomRight = 80;
					holder.imgReceiveUploaded.RadiusTopRight = 80;
					holder.txtReceivedMsg.SetTypeface(FontFactory.GetRobotoLight(_context),
								 TypefaceStyle.Normal);
					holder.txtReceivedMsgTime.SetTypeface(FontFactory.GetRobotoRegular(_context),
								 TypefaceStyle.Normal);
					// Message width is capped at half the value from Utils.getSystemWidth, for
					// example 540 when it returns 1080.
					holder.txtReceivedMsg.Measure(0, 0);
					holder.txtReceivedMsg.SetMaxWidth((Utils.getSystemWidth(_context) / 2));
					holder.imgReceiveUploaded.Click += ImgReceiveUploaded_Click;
					view.Tag = holder;
				}
				else
				{
					holder = view.Tag as MessageDetailHolder;
				}

				// The position is rewritten on every bind so the shared click handler looks up the
				// row now shown, not the row the view was first built for.
				holder.imgReceiveUploaded.Tag = position;
				// Only Text and Image switch visibility. Any other Type leaves whatever the
				// recycled view showed last.
				if (objChatMsg.Type == MessageType.Text)
				{
					holder.txtReceivedMsg.Visibility = ViewStates.Visible;
					holder.relReceiveImage.Visibility = ViewStates.Gone;
					holder.txtReceivedMsg.Text = objChatMsg.Message;
				}
				else if (objChatMsg.Type == MessageType.Image)
				{
					holder.txtReceivedMsg.Visibility = ViewStates.Gone;
					holder.relReceiveImage.Visibility = ViewStates.Visible;
					// The image address is a fixed base path with Media appended, and the
					// uploadloading drawable shows until the image arrives.
					Utils.SetRemoteImage(holder.imgReceiveUploaded, "http://api.socialnetwork.example/images/" + objChatMsg.Media, false, false, Android.Support.V4.Content.ContextCompat.GetDrawable(_context, Resource.Drawable.uploadloading), 0, 0, 3);
				}

				// The time uses a 12-hour clock with AM/PM, so 14:05 shows as 02:05 PM.
				holder.txtReceivedMsgTime.Text = objChatMsg.CreatedDate.ToString("hh:mm tt");

			}
			catch (System.Exception ex)
			{
				Utility.LogException(ex);
			}
			return view;
		}

		private View GetViewSender(int position, View convertView, ViewGroup parent)
		{
			View view = convertView;
			try
			{
				MessageDetailHolder holder = null;
				if (view == null)
				{
					holder = new MessageDetailHolder();
					view = LayoutInflater.From(_context).Inflate(Resource.Layout.row_chat_sender, null);
					holder.txtSentMsg = view.FindViewById<TextView>(Resource.Id._txtSenttxt);
					holder.txtSentMsgTime = view.FindViewById<TextView>(Resource.Id._txtSent);
					holder.lytSentMsg = view.FindViewById<LinearLayout>(Resource.Id.lytSentMsg);
					holder.relSentImage = view.FindViewById<RelativeLayout>(Resource.Id.relSentImage);
					holder.progressSentLodemore = view.FindViewById<ProgressBar>(Resource.Id.progressSentLodemore);
					holder.imgSentUploaded = view.FindViewById<RadiusImageView>(Resource.Id.imgSentUploaded);

					holder.imgSentUploaded.RadiusTopLeft = 80;
					holder.imgSentUploaded.RadiusBottomLeft = 80;
					holder.imgSentUploaded.RadiusBottomRight = 80;
					holder.imgSentUploaded.RadiusTopRight = 15;

					holder.txtSentMsg.SetTypeface(FontFactory.GetRobotoLight(_context),
								 TypefaceStyle.Normal);
					holder.txtSentMsgTime.SetTypeface(FontFactory.GetRobotoRegular(_context),
								 TypefaceStyle.Normal);

					// The sender bubble's existing background is tinted in place, so the sender
					// layout must give txtSentMsg a background.
					var unwrappedDrawablesend = holder.txtSentMsg.Background;
					unwrappedDrawablesend.SetColorFilter(Utils.TopNavBackgroundColorAlpha, PorterDuff.Mode.SrcAtop);
					holder.txtSentMsg.Measure(0, 0);
					holder.txtSentMsg.SetMaxWidth((Utils.getSystemWidth(_context) / 2));
					holder.imgSentUploaded.Click += ImgSentUploaded_Click;
					view.Tag = holder;
				}
				else
				{
					holder = view.Tag as MessageDetailHolder;
				}
				holder.imgSentUploaded.Tag = position;
				if (objChatMsg.Type == MessageType.Text)
				{
					holder.txtSentMsg.Visibility = ViewStates.Visible;
					holder.relSentImage.Visibility = ViewStates.Gone;
					holder.txtSentMsg.Text = objChatMsg.Message;
				}
				else if (objChatMsg.Type == MessageType.Image)
				{
					holder.txtSentMsg.Visibility = ViewStates.Gone;
					holder.relSentImage.Visibility = ViewStates.Visible;
					Utils.SetRemoteImage(holder.imgSentUploaded, "http://api.socialnetwork.example/images/" + objChatMsg.Media, false, false, Android.Support.V4.Content.ContextCompat.GetDrawable(_context, Resource.Drawable.uploadloading), 0, 0, 3);
				}

				holder.txtSentMsgTime.Text = objChatMsg.CreatedDate.ToString("hh:mm tt");
			}
			catch (System.Exception ex)
			{
				Utility.LogException(ex);
			}
			return view;
		}

		/// <summary>
		/// Reads the row position from the image's Tag and passes the full image address to the
		/// gallery activity as the "photo" extra. A failure, such as a Tag that is not an int, is
		/// only logged.
		/// </summary>
		void ImgSentUploaded_Click(object sender, EventArgs e)
		{
			try
			{
				RadiusImageView img = (RadiusImageView)sender;
				int position = (int)img.Tag;
				Android.Content.Intent intent = new Android.Content.Intent(_context, typeof(ImageGalleryPhotoScaleActivity));
				intent.PutExtra("photo", "http://api.socialnetwork.example/images/" + _lstMsgDetailItems[position].MessageItem.Media);
				_context.StartActivity(intent);

			}
			catch (System.Exception ex)
			{
				Utility.LogException(ex);
			}
		}
		void ImgReceiveUploaded_Click(object sender, EventArgs e)
		{
			try
			{
				RadiusImageView img = (RadiusImageView)sender;
				int position = (int)img.Tag;
				Android.Content.Intent intent = new Android.Content.Intent(_context, typeof(ImageGalleryPhotoScaleActivity));
				intent.PutExtra("photo", "http://api.socialnetwork.example/images/" + _lstMsgDetailItems[position].MessageItem.Media);
				_context.StartActivity(intent);
			}
			catch (System.Exception ex)
			{
				Utility.LogException(ex);
			}
		}


		/// <summary>
		/// One holder type serves both message layouts. Sender rows fill only the sent fields, and
		/// receiver rows fill only the received fields.
		/// </summary>
		private class MessageDetailHolder : Java.Lang.Object
		{
			public TextView txtSentMsg { get; set; }
			public TextView txtSentMsgTime { get; set; }
			public LinearLayout lytSentMsg { get; set; }
			public RelativeLayout relSentImage { get; set; }
			public ProgressBar progressSentLodemore { get; set; }
			public RadiusImageView imgSentUploaded { get; set; }

			public TextView txtReceivedMsg { get; set; }
			public TextView txtReceivedMsgTime { get; set; }
			public LinearLayout lytReceivedMsg { get; set; }
			public RelativeLayout relReceiveImage { get; set; }
			public ProgressBar progressReceiveLodemore { get; set; }
			public RadiusImageView imgReceiveUploaded { get; set; }
		}
		public override int Count
		{
			get
			{
				return _lstMsgDetailItems.Count;
			}
		}

		/// <summary>
		/// Swaps in the caller's list reference without copying it, then makes the list re-read
		/// Count and rebind the visible rows.
		/// </summary>
		public void UpdateItem(List<MessageDetail> Items)
		{
			try
			{
				_lstMsgDetailItems = Items;
				NotifyDataSetChanged();
			}
			catch (System.Exception ex)
			{
				Utility.LogException(ex);
			}
		}

		/// <summary>
		/// Returns null instead of throwing when no list is held.
		/// </summary>
		public override MessageDetail this[int index]
		{
			get
			{
				if (_lstMsgDetailItems != null)
				{
					return _lstMsgDetailItems[index];
				}
				else
				{
					return null;
				}
			}
		}

		public override int GetItemViewType(int position)
		{
			// Header rows need no MessageItem. Message rows need MessageItem and its By, because
			// By.Id decides between sent and received.
			if (_lstMsgDetailItems[position].Type == ChatDetailType.Date)
			{
				return View_Date;
			}
			else
			{
				if (_lstMsgDetailItems[position].MessageItem.By.Id == Settings.User.Id)
				{
					return Sender;
				}
				else
				{
					return Reciver;
				}
			}
		}
	}
	/// <summary>
	/// Holder for the date header layout, stored in the view's Tag so GetView can recognise a
	/// recycled header by its type.
	/// </summary>
	public class DateHeaderHolder : Java.Lang.Object
	{
		public TextView txtDateHeader { get; set; }
		public LinearLayout lytDateSection { get; set; }
	}
	/// <summary>
	/// One list row. Type selects header or message, Date matters only for header rows, and
	/// MessageItem matters only for message rows.
	/// </summary>
	public class MessageDetail : Java.Lang.Object
	{
		public ChatDetailType Type { get; set; }
		public DateTime Date { get; set; }
		public ChatMessage MessageItem { get; set; }
	}
}
