/*
 * Shows the details of one historical record, which arrives as JSON in the "historicaldetails"
 * intent extra. OnCreate builds the toolbar, deserializes the record, and fills the title, date,
 * four names and four circular portraits, then applies Roboto fonts to every label. The Photos and
 * Videos rows both open PhotosActivity, told apart by the "Social" extra, and their click handlers
 * live only between OnResume and OnPause. The toolbar's home arrow is sent through OnBackPressed.
 * Every override wraps its body in try/catch and logs through Utility.LogException, so a failure
 * leaves the screen partly filled instead of crashing it.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using CalleZo;
using Square.Picasso;

namespace CalleZo.Droid
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class HistoricalLTDataDetailActivity : BaseActivity
    {
        /// <summary>
        /// Set in OnCreate before SetUpActionBar runs, because that method reads this field
        /// directly.
        /// </summary>
        Android.Support.V7.Widget.Toolbar toolbar;
        /// <summary>
        /// The record deserialized from the intent; it is kept as a field but is only read inside
        /// OnCreate.
        /// </summary>
        HistoricalLTData objHistorical;
        /// <summary>
        /// Kept as fields, unlike the other views, because OnResume and OnPause attach and detach
        /// their click handlers.
        /// </summary>
        LinearLayout lnrPhotos, lnrVideos;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                // SetContentView must run before any FindViewById call, or those lookups return
                // null.
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.HistoricalLTDataDetailLayout);
                toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.backToolbar);
                TextView txtHeader = FindViewById<TextView>(Resource.Id.txtHeader);
                // Makes the toolbar the support action bar, so SupportActionBar is usable from the
                // next line on.
                SetUpActionBar();
                // Blanks the built-in title so that only the custom txtHeader text appears in the
                // bar.
                SupportActionBar.Title = string.Empty;
                txtHeader.Text = this.Resources.GetString(Resource.String.historical_lt);
                txtHeader.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                TextView txtTitle = FindViewById<TextView>(Resource.Id.txtTitle);
                TextView txtDate = FindViewById<TextView>(Resource.Id.txtDate);
                TextView txtPresName = FindViewById<TextView>(Resource.Id.txtPresName);
                TextView txtSecName = FindViewById<TextView>(Resource.Id.txtSecName);
                TextView txtTrsName = FindViewById<TextView>(Resource.Id.txtTrsName);
                TextView txtIGName = FindViewById<TextView>(Resource.Id.txtIGName);
                TextView txtLifeTimeRecord = FindViewById<TextView>(Resource.Id.txtLifeTimeRecord);
                TextView txtMemberShip = FindViewById<TextView>(Resource.Id.txtMemberShip);
                TextView txtMemberShipText = FindViewById<TextView>(Resource.Id.txtMemberShipText);
                TextView txtTotalMember = FindViewById<TextView>(Resource.Id.txtTotalMember);
                TextView txtTotalMemberText = FindViewById<TextView>(Resource.Id.txtTotalMemberText);
                TextView txtCalling = FindViewById<TextView>(Resource.Id.txtCalling);
                TextView txtCallingText = FindViewById<TextView>(Resource.Id.txtCallingText);
                TextView txtMeetings = FindViewById<TextView>(Resource.Id.txtMeetings);
                TextView txtMeetingsText = FindViewById<TextView>(Resource.Id.txtMeetingsText);
                TextView txtSocial = FindViewById<TextView>(Resource.Id.txtSocial);
                TextView txtSocialText = FindViewById<TextView>(Resource.Id.txtSocialText);
                TextView txtTsfYTD = FindViewById<TextView>(Resource.Id.txtTsfYTD);
                TextView txtNewMember = FindViewById<TextView>(Resource.Id.txtNewMember);
                lnrPhotos = FindViewById<LinearLayout>(Resource.Id.lnrPhotos);
                lnrVideos = FindViewById<LinearLayout>(Resource.Id.lnrVideos);
                LinearLayout lnrLifeTimeRecord = FindViewById<LinearLayout>(Resource.Id.lnrLifeTimeRecord);
                ImageView imgPresident = FindViewById<ImageView>(Resource.Id.imgPresident);
                ImageView imgSecretary = FindViewById<ImageView>(Resource.Id.imgSecretary);
                ImageView imgTreasure = FindViewById<ImageView>(Resource.Id.imgTreasure);
                ImageView imgIGIVE = FindViewById<ImageView>(Resource.Id.imgIGIVE);
                // If the extra is missing or the JSON does not match HistoricalLTData, the
                // exception skips every line below and the screen keeps its layout defaults.
                objHistorical = JsonConvert.DeserializeObject<HistoricalLTData>(Intent.GetStringExtra("historicaldetails"));
                txtTitle.Text = objHistorical.Title;
                // The custom format gives a two-digit day, a space, a two-digit month, a comma and
                // a four-digit year, with no space after the comma.
                txtDate.Text = objHistorical.Date.ToString("dd MM,yyyy");
                txtPresName.Text = objHistorical.UserName1;
                txtSecName.Text = objHistorical.UserName2;
                txtTrsName.Text = objHistorical.UserName3;
                txtIGName.Text = objHistorical.UserName3;
                // Picasso shows ic_user_image while the image loads, and Fit() scales the picture
                // to the ImageView's measured bounds.
                Picasso.With(this).Load(objHistorical.UserImage1).Fit().Transform(new CircleTransform(true)).Placeholder(Resource.Drawable.ic_user_image).Into(imgPresident);
                Picasso.With(this).Load(objHistorical.UserImage2).Fit().Transform(new CircleTransform(true)).Placeholder(Resource.Drawable.ic_user_image).Into(imgSecretary);
                Picasso.With(this).Load(objHistorical.UserImage3).Fit().Transform(new CircleTransform(true)).Placeholder(Resource.Drawable.ic_user_image).Into(imgTreasure);
                Picasso.With(this).Load(objHistorical.UserImage3).Fit().Transform(new CircleTransform(true)).Placeholder(Resource.Drawable.ic_user_image).Into(imgIGIVE);
                // Fonts come from FontFactory on each call: Medium for the section headers and
                // Regular for the rest.
                txtTitle.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtDate.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtPresName.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtSecName.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtTrsName.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtIGName.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtLifeTimeRecord.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                txtSocial.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                txtMemberShip.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtMemberShipText.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtTotalMember.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtTotalMemberText.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtCalling.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtCallingText.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtMeetings.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtMeetingsText.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtSocialText.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtTsfYTD.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtNewMember.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtHeader.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
            }
            catch (Exception ex)
            {
                // Any failure in setup is only logged, so the activity stays open even if some
                // views are not filled.
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Handlers are attached here and removed in OnPause, so each resume adds exactly one
        /// subscription instead of stacking duplicates.
        /// </summary>
        protected override void OnResume()
        {
            try
            {
                base.OnResume();
                // If OnCreate failed before lnrPhotos was assigned, this line throws and the
                // exception is logged here.
                lnrPhotos.Click += LnrPhotos_Click;
                lnrVideos.Click += LnrVideos_Click;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Mirrors OnResume, so no click can start a new activity while this one is paused.
        /// </summary>
        protected override void OnPause()
        {
            try
            {
                base.OnPause();
                lnrPhotos.Click -= LnrPhotos_Click;
                lnrVideos.Click -= LnrVideos_Click;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        public override void OnBackPressed()
        {
            try
            {
                // base.OnBackPressed already finishes the activity; Finish and the exit animation
                // still run after it.
                base.OnBackPressed();
                Finish();
                Utils.ExitAnim(this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Only the toolbar's home arrow is handled here; it reuses the back path so both exits
        /// behave alike.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {   //previous icon click
            try
            {
                var itemId = item.ItemId;
                if (itemId == Android.Resource.Id.Home)
                {
                    OnBackPressed();
                    return true;
                }
                // Other menu items go to the default handling.
                return base.OnOptionsItemSelected(item);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
                // After an error the item still gets the default handling, so the method returns a
                // result on every path.
                return base.OnOptionsItemSelected(item);
            }
        }

        /// <summary>
        /// Opens PhotosActivity in photo mode; PhotosActivity reads the "Social" value.
        /// </summary>
        void LnrPhotos_Click(object sender, EventArgs e)
        {
            try
            {
                Intent intent = new Intent(this, typeof(PhotosActivity));
                // This string must match what PhotosActivity checks; the videos handler sends
                // "Video", in the singular.
                intent.PutExtra("Social", "Photos");
                this.StartActivity(intent);
                Utils.EnterAnim(this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        void LnrVideos_Click(object sender, EventArgs e)
        {
            try
            {
                Intent intent = new Intent(this, typeof(PhotosActivity));
                // Same target activity as the photos row, switched by this extra value.
                intent.PutExtra("Social", "Video");
                this.StartActivity(intent);
                Utils.EnterAnim(this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Styles the toolbar, installs it as the support action bar and enables the back arrow;
        /// OnCreate calls it after the toolbar lookup.
        /// </summary>
        private void SetUpActionBar()
        {
            try
            {
                toolbar.SetBackgroundColor(Utils.TopNavBackgroundColor);
                toolbar.SetTitleTextColor((int)Utils.TopNavBarForegroundColor);
                // The colours are set before the toolbar is installed as the action bar, and the
                // home-button calls below need it installed.
                SetSupportActionBar(toolbar);
                //previous icon create
                SupportActionBar.SetHomeButtonEnabled(true);
                // Shows the up arrow, which then arrives in OnOptionsItemSelected as
                // Android.Resource.Id.Home.
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.backwhite);
                Utils.EditToolbar(toolbar, this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
    }
}
