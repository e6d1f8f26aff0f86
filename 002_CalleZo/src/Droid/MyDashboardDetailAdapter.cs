/*
 * Lists dashboard entries of one kind, chosen by the mydashboardtype number given to the
 * constructor. Each row shows the creation date, the name and a badge icon for that kind. The same
 * number decides which detail activity a row tap opens and under which extra key the entry's RefId
 * is passed. Rows are recycled through a ReceivedHolder in the view Tag, and the position is
 * written into the row layout's Tag on every bind.
 */
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Java.Lang;
using System;
using System.Collections.Generic;

namespace CalleZo.Droid
{
	public class MyDashboardDetailAdapter : BaseAdapter<MyDashboardDetail>
	{
		private readonly Android.App.Activity _context;
		private List<MyDashboardDetail> _items;
		/// <summary>
		/// Expected to be 1 to 6. Any other value leaves the icon unset, and a tap then only plays
		/// the enter animation.
		/// </summary>
		private int mydashboardtype;

		public MyDashboardDetailAdapter(Android.App.Activity _context, List<MyDashboardDetail> _items, int mydashboardtype)
		{
			try
			{
				this._items = _items;
				this._context = _context;
				this.mydashboardtype = mydashboardtype;
			}
			catch (System.Exception ex)
			{
				Utility.LogException(ex);
			}

		}
		public override MyDashboardDetail this[int index]
		{
			get
			{
				if (_items != null)
				{
					return _items[index];
				}
				else
				{
					return null;
				}
			}
		}
		public override int Count
		{
			get { return _items.Count; }
		}

		public override long GetItemId(int position)
		{
			return position;
		}
		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			var item = _items[position];
			View view = convertView;
			try
			{
				ReceivedHolder holder = null;
				if (view != null)
				{
					holder = view.Tag as ReceivedHolder;
				}

				if (holder == null)
				{
					holder = new ReceivedHolder();
					// Inflating against parent without attaching lets the row take the parent's
					// layout parameters.
					view = LayoutInflater.From(_context).Inflate(Resource.Layout.row_mydashboardreceiveditem, parent, false);
					holder.txtDate = view.FindViewById<TextView>(Resource.Id.txtDate);
					holder.txtName = view.FindViewById<TextView>(Resource.Id.txtName);
					holder.imgIcon = view.FindViewById<ImageView>(Resource.Id.imgIcon);
					holder.lnrMain = view.FindViewById<LinearLayout>(Resource.Id.lnrMain);
					holder.txtDate.SetTypeface(FontFactory.GetRobotoRegular(_context), Android.Graphics.TypefaceStyle.Normal);
					holder.txtName.SetTypeface(FontFactory.GetRobotoRegular(_context), Android.Graphics.TypefaceStyle.Normal);

					// Recolours the row's ripple for the enabled state with the one parsed colour.
					// The layout background must be a RippleDrawable, otherwise the cast fails and
					// the failure is logged.
					RippleDrawable rd = (RippleDrawable)holder.lnrMain.Background;
					int[][] states = new int[][] {
					new int[] { Android.Resource.Attribute.StateEnabled } // enabled 
					};
					int[] colors = new int[] {
					Color.ParseColor("#f5f0f0")
					};
					ColorStateList ptt = new ColorStateList(states, colors);
					rd.SetColor(ptt);

					holder.lnrMain.Click += LnrMain_Click;
					view.Tag = holder;
				}

				// The position is refreshed on every bind so the shared click handler reads the
				// entry now shown.
				holder.lnrMain.Tag = position;
				holder.txtDate.Text = item.CreatedDate.ToString("dd MMMM, yyyy");
				holder.txtName.Text = item.Name;
				// The kind also picks the badge. An unmatched kind sets no image, so a recycled
				// row keeps its previous badge.
				if (mydashboardtype == 1)
				{
					holder.imgIcon.SetImageResource(Resource.Drawable.badge_header_05);
				}
				else if (mydashboardtype == 2)
				{
					holder.imgIcon.SetImageResource(Resource.Drawable.badge_header_01);
				}
				else if (mydashboardtype == 3)
				{
					holder.imgIcon.SetImageResource(Resource.Drawable.badge_header_04);
				}
				else if (mydashboardtype == 4)
				{
					holder.imgIcon.SetImageResource(Resource.Drawable.badge_header_03);
				}
				else if (mydashboardtype == 5)
				{
					holder.imgIcon.SetImageResource(Resource.Drawable.badge_header_02);
				}
				else if (mydashboardtype == 6)
				{
					holder.imgIcon.SetImageResource(Resource.Drawable.badge_header_06);
				}
			}
			catch (System.Exception ex)
			{
				Utility.LogException(ex);
			}

			return view;
		}

		/// <summary>
		/// Types 1 and 2 pass RefId under the RefId and VisitorId keys. Types 3 and 4 both open
		/// DetailReferralSlipActivity with ReferralId, and 5 and 6 both open
		/// DetailThankYouSlipActivity with BusinessSlipId.
		/// </summary>
		void LnrMain_Click(object sender, EventArgs e)
		{
			try
			{
				LinearLayout _linearLayout = (LinearLayout)sender;
				int _position = (int)_linearLayout.Tag;
				if (mydashboardtype == 1)
				{
					Android.Content.Intent intent = new Android.Content.Intent(_context, typeof(DetailHeartTwoHeartActivity));
					intent.PutExtra("RefId", _items[_position].RefId);
					_context.StartActivity(intent);
				}
				else if (mydashboardtype == 2)
				{
					Android.Content.Intent intent = new Android.Content.Intent(_context, typeof(DetailInvitingVisitorsActivity));
					intent.PutExtra("VisitorId", _items[_position].RefId);
					_context.StartActivity(intent);

				}
				else if (mydashboardtype == 3)
				{
					Android.Content.Intent intent = new Android.Content.Intent(_context, typeof(DetailReferralSlipActivity));
					intent.PutExtra("ReferralId", _items[_position].RefId);
					_context.StartActivity(intent);
				}
				else if (mydashboardtype == 4)
				{
					Android.Content.Intent intent = new Android.Content.Intent(_context, typeof(DetailReferralSlipActivity));
					intent.PutExtra("ReferralId", _items[_position].RefId);
					_context.StartActivity(intent);
				}
				else if (mydashboardtype == 5)
				{
					Android.Content.Intent intent = new Android.Content.Intent(_context, typeof(DetailThankYouSlipActivity));
					intent.PutExtra("BusinessSlipId", _items[_position].RefId);
					_context.StartActivity(intent);
				}
				else if (mydashboardtype == 6)
				{
					Android.Content.Intent intent = new Android.Content.Intent(_context, typeof(DetailThankYouSlipActivity));
					intent.PutExtra("BusinessSlipId", _items[_position].RefId);
					_context.StartActivity(intent);
				}

				// The enter animation runs after any of the starts, and also for unmatched kinds,
				// which start nothing.
				Utils.EnterAnim(_context);
			}
			catch (System.Exception ex)
			{
				Utility.LogException(ex);
			}
		}
	}
}
