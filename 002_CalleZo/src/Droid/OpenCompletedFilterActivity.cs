/*
 * Shows a filter screen with two radio buttons, Open and Fulfilled, and saves the choice into
 * Settings.IsMySepcificAsk. OnCreate builds the toolbar and checks and tints whichever button
 * matches the saved string. OnResume attaches the check and Apply handlers, and OnPause detaches
 * them. Each check handler records its MySpecificAskType and switches its button between the
 * nav-bar colour and black_30. Apply stores the recorded choice as a string, returns Result.Ok and
 * closes the screen. The back and home paths close it without saving.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Toolbar = Android.Support.V7.Widget.Toolbar;

namespace CalleZo.Droid
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class OpenCompletedFilterActivity : BaseActivity
    {
        #region Variables
        Toolbar toolbar;
        RadioButton txtOpen, txtFulfilled;
        TextView btnApply;
        /// <summary>
        /// Written only by the check handlers. Checking a button in OnCreate happens before any
        /// handler is attached, so this keeps its default value until the user taps a button.
        /// </summary>
        public MySpecificAskType isMySpecificAskSelected;
        #endregion

        #region LifeCycle Methods
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.OpenCompletedFilterLayout);
                toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
                TextView title = FindViewById<TextView>(Resource.Id.txtTitle);
                SetUpActionBar();
                SupportActionBar.Title = string.Empty;

                title.Text = this.Resources.GetString(Resource.String.title_filter);
                title.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);

                txtOpen = FindViewById<RadioButton>(Resource.Id.txtOpen);
                txtFulfilled = FindViewById<RadioButton>(Resource.Id.txtFulfilled);
                btnApply = FindViewById<TextView>(Resource.Id.btnApply);

                txtOpen.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtFulfilled.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                btnApply.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);

                // The stored setting is compared with the enum names, so it must hold exactly
                // "Open" or "Fulfilled" for a button to start checked; any other value leaves both
                // unchecked.
                if (Settings.IsMySepcificAsk == MySpecificAskType.Open.ToString())
                {
                    txtOpen.Checked = true;
                    txtOpen.ButtonTintList = Android.Content.Res.ColorStateList.ValueOf(Utils.TopNavBackgroundColor);
                    txtOpen.SetTextColor(Utils.TopNavBackgroundColor);
                }
                else if (Settings.IsMySepcificAsk == MySpecificAskType.Fulfilled.ToString())
                {
                    txtFulfilled.Checked = true;
                    txtFulfilled.ButtonTintList = Android.Content.Res.ColorStateList.ValueOf(Utils.TopNavBackgroundColor);
                    txtFulfilled.SetTextColor(Utils.TopNavBackgroundColor);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Handlers are attached here and removed in OnPause, so each resume adds exactly one
        /// subscription and returning to the screen never fires a handler twice.
        /// </summary>
        protected override void OnResume()
        {
            try
            {
                base.OnResume();
                txtOpen.CheckedChange += TxtOpen_CheckedChange;
                txtFulfilled.CheckedChange += TxtFulfilled_CheckedChange;
                btnApply.Click += BtnApply_Click;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Removing the same delegates that OnResume added keeps the subscriptions balanced across
        /// pause and resume cycles.
        /// </summary>
        protected override void OnPause()
        {
            try
            {
                base.OnPause();
                txtOpen.CheckedChange -= TxtOpen_CheckedChange;
                txtFulfilled.CheckedChange -= TxtFulfilled_CheckedChange;
                btnApply.Click -= BtnApply_Click;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                int id = item.ItemId;
                // The home button is the back arrow turned on in SetUpActionBar; it takes the same
                // path as the hardware back key.
                if (id == Android.Resource.Id.Home)
                {
                    OnBackPressed();
                    return true;
                }
                return base.OnOptionsItemSelected(item);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
                return base.OnOptionsItemSelected(item);
            }
        }

        /// <summary>
        /// Leaves without calling SetResult, so the calling activity gets the default cancelled
        /// result and the saved setting stays unchanged.
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                base.OnBackPressed();
                this.Finish();
                Utils.ExitAnim(this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Fires for both checking and unchecking; only checking changes the recorded choice, while
        /// losing the check just restores the grey tint and text.
        /// </summary>
        private void TxtOpen_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            try
            {
                if (e.IsChecked)
                {
                    isMySpecificAskSelected = MySpecificAskType.Open;

                    txtOpen.ButtonTintList = Android.Content.Res.ColorStateList.ValueOf(Utils.TopNavBackgroundColor);
                    txtOpen.SetTextColor(Utils.TopNavBackgroundColor);
                }
                else
                {
                    // black_30 is used for the unselected look, the opposite of the nav-bar colour
                    // used for the selected look.
                    txtOpen.ButtonTintList = Android.Content.Res.ColorStateList.ValueOf(new Color(ContextCompat.GetColor(this, Resource.Color.black_30)));
                    txtOpen.SetTextColor(new Color(ContextCompat.GetColor(this, Resource.Color.black_30)));
                }

            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Mirrors the Open handler: checking records Fulfilled and applies the nav-bar colour, and
        /// unchecking resets the button to black_30.
        /// </summary>
        private void TxtFulfilled_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            try
            {
                if (e.IsChecked)
                {
                    isMySpecificAskSelected = MySpecificAskType.Fulfilled;

                    txtFulfilled.ButtonTintList = Android.Content.Res.ColorStateList.ValueOf(Utils.TopNavBackgroundColor);
                    txtFulfilled.SetTextColor(Utils.TopNavBackgroundColor);
                }
                else
                {
                    txtFulfilled.ButtonTintList = Android.Content.Res.ColorStateList.ValueOf(new Color(ContextCompat.GetColor(this, Resource.Color.black_30)));
                    txtFulfilled.SetTextColor(new Color(ContextCompat.GetColor(this, Resource.Color.black_30)));
                }

            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Saves whatever choice is recorded, which can be the field's default if no button was
        /// tapped since the screen opened.
        /// </summary>
        private void BtnApply_Click(object sender, EventArgs e)
        {
            try
            {
                Settings.IsMySepcificAsk = isMySpecificAskSelected.ToString();

                // Result.Ok lets the caller tell a saved choice apart from the back path, which
                // returns no result.
                SetResult(Result.Ok);
                this.Finish();
                Utils.ExitAnim(this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Must run after the toolbar is found in OnCreate. SupportActionBar is only usable after
        /// SetSupportActionBar, which is why OnCreate clears the title afterwards so the custom
        /// txtTitle view shows alone.
        /// </summary>
        void SetUpActionBar()
        {
            try
            {
                toolbar.SetBackgroundColor(Utils.TopNavBackgroundColor);
                toolbar.SetTitleTextColor((int)Utils.TopNavBarForegroundColor);
                SetSupportActionBar(toolbar);
                SupportActionBar.SetHomeButtonEnabled(true);
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_arrow_back_ios_24dp);

                Utils.EditToolbar(toolbar, this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        #endregion
    }
}
