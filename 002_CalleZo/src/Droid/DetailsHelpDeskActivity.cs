/*
 * Displays a help desk entry received as JSON in the "HelpDesk" intent extra, showing its purpose,
 * title and description, and closes itself when the entry deserializes to null. The back key and
 * the toolbar up arrow both leave through OnBackPressed, which finishes the screen and plays the
 * exit animation.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;

namespace CalleZo.Droid
{
    [Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class DetailsHelpDeskActivity : BaseActivity
    {
        #region Declaration
        private Android.Support.V7.Widget.Toolbar toolbar;
        /// <summary>
        /// Entry read once in OnCreate; nothing reloads it afterwards.
        /// </summary>
        private ContactUs objHelpDesk;
        #endregion
        #region Override Methods
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);

                SetContentView(Resource.Layout.DetailHelpDesk);
                toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
                var txtHeading = FindViewById<TextView>(Resource.Id.txtHeading);
                SetUpActionBar();
                // SupportActionBar exists only after SetUpActionBar, so blanking the title has to
                // follow that call.
                SupportActionBar.Title = string.Empty;
                txtHeading.Text = this.Resources.GetString(Resource.String.strDetailHelpDesk);
                TextView txtPurpose = FindViewById<TextView>(Resource.Id.txtPurpose);
                var txtPurposeText = FindViewById<TextView>(Resource.Id.txtPurposeText);
                var txtHead = FindViewById<TextView>(Resource.Id.txtHead);
                var txtPurposee = FindViewById<TextView>(Resource.Id.txtPurposee);
                var txtDesc = FindViewById<TextView>(Resource.Id.txtDescription);
                var txtDescText = FindViewById<TextView>(Resource.Id.txtDescriptionValue);

                // txtPurpose, txtHead and txtDesc are labels that only receive a font; the other
                // three views get the entry's values below.
                txtPurpose.SetTypeface(FontFactory.GetRobotoRegular(this), Android.Graphics.TypefaceStyle.Normal);
                txtPurposeText.SetTypeface(FontFactory.GetRobotoRegular(this), Android.Graphics.TypefaceStyle.Normal);
                txtHead.SetTypeface(FontFactory.GetRobotoRegular(this), Android.Graphics.TypefaceStyle.Normal);
                txtPurposee.SetTypeface(FontFactory.GetRobotoRegular(this), Android.Graphics.TypefaceStyle.Normal);
                txtDesc.SetTypeface(FontFactory.GetRobotoRegular(this), Android.Graphics.TypefaceStyle.Normal);
                txtDescText.SetTypeface(FontFactory.GetRobotoRegular(this), Android.Graphics.TypefaceStyle.Normal);
                objHelpDesk = Newtonsoft.Json.JsonConvert.DeserializeObject<ContactUs>(this.Intent.GetStringExtra("HelpDesk"));

                if (objHelpDesk != null)
                {
                    // Purpose, Title and Desc fill the matching value views.
                    txtPurposeText.Text = objHelpDesk.Purpose;
                    txtPurposee.Text = objHelpDesk.Title;
                    txtDescText.Text = objHelpDesk.Desc;
                }
                else
                {
                    // If the deserialized entry is null, the screen closes immediately instead of
                    // showing empty fields.
                    this.OnBackPressed();
                }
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
                // base.OnBackPressed and then Finish close the screen, and ExitAnim plays the exit
                // transition.
                base.OnBackPressed();
                this.Finish();
                Utils.ExitAnim(this);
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
                // The Home id comes from the up arrow set in SetUpActionBar and is handled like
                // the back key.
                int id = item.ItemId;
                //Action Bar Back button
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
        #endregion
        #region Custom Method
        /// <summary>
        /// Colours and installs the toolbar and enables the up arrow; it relies on the toolbar
        /// field already being assigned.
        /// </summary>
        private void SetUpActionBar()
        {
            try
            {
                toolbar.SetBackgroundColor(Utils.TopNavBackgroundColor);
                toolbar.SetTitleTextColor((int)Utils.TopNavBarForegroundColor);
                SetSupportActionBar(toolbar);
                SupportActionBar.SetHomeButtonEnabled(true);
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.Arrow);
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
