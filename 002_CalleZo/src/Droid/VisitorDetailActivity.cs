/*
 * Shows one visitor's details, fetched from the visitor service by the id passed in the intent,
 * and lets the user mark a visitor who has not yet visited as visited. OnCreate binds the views,
 * applies fonts and starts LoadApi, which fills the fields, hides rows that have no data, and sets
 * IsSelected and IsApproved from the visitor's visited flag. ImgApproved_Click toggles IsApproved
 * only while IsSelected is true. BtnSubmit_Click sends the update only while IsApproved is true
 * and closes the screen on success. The footer is shown only to users with the VHL role.
 */
using System;

using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CalleZo.Droid;
using System.Collections.Generic;
using System.Linq;
using Toolbar = Android.Support.V7.Widget.Toolbar;

namespace CalleZo.Droid
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/AppTheme")]
    public class VisitorDetailActivity : BaseActivity
    {
        #region "Private Member Variables"
        private Toolbar toolbar;
        private Button btnSubmit;
        private LinearLayout lnrFooter;

        private TextView txtNameValue;
        private TextView txtProfessionalValue;
        private TextView txtSpecialityValue;
        private TextView txtCompanyNameValue;
        private TextView txtContactNumberValue;
        private TextView txtEmailAddressValue;
        private TextView txtCompanyName;
        private TextView txtContactNumber;
        private TextView txtEmailAddress;
        private TextView txtApproved;
        private TextView txtInvitedByName;
        private TextView txtInvitedByNameValue;

        /// <summary>
        /// Read from the "VisitorId" intent extra, and 0 when the extra is absent; the same id is
        /// used both to fetch the visitor and to submit the update.
        /// </summary>
        private int VisitorId;

        /// <summary>
        /// First visitor in the fetched list; assigned only when the list is non-empty.
        /// </summary>
        private Visitor objVisitor;

        private View viewCompanyName;
        private View viewContactNumber;
        private View viewEmailAddress;
        private View viewInvitedByName;

        private ImageView imgApproved;
        /// <summary>
        /// Set by ImgApproved_Click when the check image is ticked; while it is false,
        /// BtnSubmit_Click does nothing.
        /// </summary>
        private bool IsApproved = false;
        /// <summary>
        /// True only after LoadApi finds the visitor not yet visited; while it is false, taps on
        /// the check image are ignored, so a visited visitor cannot be toggled.
        /// </summary>
        private bool IsSelected = false;

        #endregion
        #region "Overridden Methods"
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);

                SetContentView(Resource.Layout.VisitorDetail);

                toolbar = FindViewById<Toolbar>(Resource.Id.homeToolbar);

                TextView txtTitle = FindViewById<TextView>(Resource.Id.txtTitle);
                // Must run before the next line, because it installs the toolbar as the support
                // action bar whose title is cleared there; the visible title comes from txtTitle
                // instead.
                SetUpActionBar();
                SupportActionBar.Title = string.Empty;
                txtTitle.Text = Resources.GetString(Resource.String.Txt_Visitor);

                TextView txtName = FindViewById<TextView>(Resource.Id.txtName);
                txtNameValue = FindViewById<TextView>(Resource.Id.txtNameValue);
                TextView txtProfessional = FindViewById<TextView>(Resource.Id.txtProfessional);
                txtProfessionalValue = FindViewById<TextView>(Resource.Id.txtProfessionalValue);
                TextView txtSpeciality = FindViewById<TextView>(Resource.Id.txtSpeciality);
                txtSpecialityValue = FindViewById<TextView>(Resource.Id.txtSpecialityValue);
                txtCompanyName = FindViewById<TextView>(Resource.Id.txtCompanyName);
                txtCompanyNameValue = FindViewById<TextView>(Resource.Id.txtCompanyNameValue);
                txtContactNumber = FindViewById<TextView>(Resource.Id.txtContactNumber);
                txtContactNumberValue = FindViewById<TextView>(Resource.Id.txtContactNumberValue);
                txtEmailAddress = FindViewById<TextView>(Resource.Id.txtEmailAddress);
                txtEmailAddressValue = FindViewById<TextView>(Resource.Id.txtEmailAddressValue);
                viewCompanyName = FindViewById<View>(Resource.Id.viewCompanyName);
                viewContactNumber = FindViewById<View>(Resource.Id.viewContactNumber);
                viewEmailAddress = FindViewById<View>(Resource.Id.viewEmailAddress);
                btnSubmit = FindViewById<Button>(Resource.Id.btnSubmit);
                imgApproved = FindViewById<ImageView>(Resource.Id.imgApproved);
                txtApproved = FindViewById<TextView>(Resource.Id.txtApproved);
                lnrFooter = FindViewById<LinearLayout>(Resource.Id.lnrFooter);
                txtInvitedByName = FindViewById<TextView>(Resource.Id.txtInvitedByName);
                txtInvitedByNameValue = FindViewById<TextView>(Resource.Id.txtInvitedByNameValue);
                viewInvitedByName = FindViewById<View>(Resource.Id.viewInvitedByName);

                // Set Font family
                txtName.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtNameValue.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtProfessional.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtProfessionalValue.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtSpeciality.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtSpecialityValue.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtCompanyName.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtCompanyNameValue.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtContactNumber.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtContactNumberValue.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtEmailAddress.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtEmailAddressValue.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtApproved.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                btnSubmit.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                txtInvitedByName.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtInvitedByNameValue.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtTitle.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                // Users with the VHL role see the footer; every other role has it removed from the
                // layout with Gone.
                if (Settings.User.UserRole == UserRole.VHL)
                {
                    lnrFooter.Visibility = ViewStates.Visible;
                }
                else
                {
                    lnrFooter.Visibility = ViewStates.Gone;
                }
                // If the extra is missing, the id stays 0 and the fetch still runs with 0.
                VisitorId = Intent.GetIntExtra("VisitorId", 0);
                // Started without awaiting, so OnCreate returns while the request is pending;
                // LoadApi catches and logs its own failures.
                LoadApi();
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }

        }
        protected override void OnResume()
        {
            try
            {
                base.OnResume();

                // Handlers are attached here and detached in OnPause, so each resume adds exactly
                // one subscription; without the pairing, a tap after returning to the screen would
                // fire the handler more than once.
                imgApproved.Click += ImgApproved_Click;
                btnSubmit.Click += BtnSubmit_Click;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        protected override void OnPause()
        {
            try
            {
                base.OnPause();

                imgApproved.Click -= ImgApproved_Click;
                btnSubmit.Click -= BtnSubmit_Click;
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
                // The toolbar Home item, OkClick and a successful submit all close the screen
                // through here, with the exit animation.
                base.OnBackPressed();
                Finish();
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
                int id = item.ItemId;
                // The toolbar's up arrow arrives as the Home item and closes the screen like the
                // back key; other items fall through to the base class.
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
        #region "Events"
        private void ImgApproved_Click(object sender, EventArgs e)
        {
            try
            {
                // IsSelected is true only for a visitor who has not visited yet, so for a visited
                // visitor the tap changes nothing.
                if (IsSelected)
                {
                    // Starting from LoadApi's unvisited state (IsApproved false, unchecked icon),
                    // the first tap shows the check icon with the visited text and sets IsApproved
                    // true; a second tap restores the unchecked icon, the original text and false.
                    if (IsApproved)
                    {
                        imgApproved.SetImageResource(Resource.Drawable.ic_un_check);
                        txtApproved.Text = Resources.GetString(Resource.String.Txt_Approved_Visitor);
                        IsApproved = false;
                    }
                    else
                    {
                        imgApproved.SetImageResource(Resource.Drawable.ic_check);
                        txtApproved.Text = Resources.GetString(Resource.String.Txt_Visited_Visitor);
                        IsApproved = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        private async void BtnSubmit_Click(object sender, EventArgs e)
        {
            try
            {

                // The update is sent only after the user has ticked the check image; otherwise the
                // tap is ignored without any message.
                if (IsApproved)
                {
                    using (var objvisitorservice = new VisitorService())
                    {
                        LoadingIndicator.Instance.Show(this);
                        // The single visitor id is passed as a string together with the current
                        // chapter id.
                        var response = await objvisitorservice.GetVisitorUpdateMultipleId(Settings.ChapterId, VisitorId.ToString(), false);

                        // Dismissed before the response is examined; a null response leaves the
                        // screen open with no message.
                        LoadingIndicator.Instance.Dismiss();

                        if (response != null)
                        {
                            if (response.Status == StatusType.Success)
                            {
                                // On success the screen closes, returning to whatever opened it.
                                OnBackPressed();
                            }
                            else
                            {
                                Utils.CustomToast(this, response.ErrorMessage);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Dismissed again here so the indicator does not stay on screen when the call
                // throws.
                LoadingIndicator.Instance.Dismiss();
                Utility.LogException(ex);
            }
        }
        #endregion
        #region "Methods"
        /// <summary>
        /// Fetches the visitor by VisitorId and fills the screen. It shows a loading indicator for
        /// the request, toasts the service error on failure, and opens an alert when the list is
        /// empty.
        /// </summary>
        private async System.Threading.Tasks.Task LoadApi()
        {
            try
            {
                using (var objVisitors = new VisitorService())
                {
                    LoadingIndicator.Instance.Show(this);
                    var response = await objVisitors.GetVisitor(VisitorId, -1, false);
                    LoadingIndicator.Instance.Dismiss();
                    if (response != null)
                    {
                        if (response.Status == StatusType.Success)
                        {
                            // The result is deserialized as a list of visitors, and only its first
                            // entry is shown.
                            var result = response.Result.ToString().Deserialize<List<Visitor>>();
                            if (result.Count > 0)
                            {
                                objVisitor = result[0];
                                txtNameValue.Text = objVisitor.FirstName + " " + objVisitor.LastName;
                                // The profession name comes from the locally stored Category
                                // table, matched on CategoryId; if there is no match, the field
                                // keeps the text from the layout.
                                var profession = SQLClient<Category>.Instance.GetAll().Where(x => x.CategoryId.Equals(objVisitor.CategoryId)).ToList();
                                if (profession.Count > 0)
                                {
                                    txtProfessionalValue.Text = profession[0].Name;
                                }
                                txtSpecialityValue.Text = objVisitor.Speciality;
                                // Company name and contact number rows are hidden only when the
                                // value is null, so an empty string keeps a visible but blank row,
                                // unlike email and invited-by, which are also hidden when empty.
                                if (objVisitor.CompanyName != null)
                                {
                                    txtCompanyNameValue.Text = objVisitor.CompanyName;
                                }
                                else
                                {
                                    txtCompanyNameValue.Visibility = ViewStates.Gone;
                                    txtCompanyName.Visibility = ViewStates.Gone;
                                    viewCompanyName.Visibility = ViewStates.Gone;
                                }
                                if (objVisitor.ContactNo != null)
                                {
                                    txtContactNumberValue.Text = objVisitor.ContactNo;
                                }
                                else
                                {
                                    txtContactNumberValue.Visibility = ViewStates.Gone;
                                    txtContactNumber.Visibility = ViewStates.Gone;
                                    viewContactNumber.Visibility = ViewStates.Gone;
                                }
                                if (!string.IsNullOrEmpty(objVisitor.Email))
                                {
                                    txtEmailAddressValue.Text = objVisitor.Email;
                                }
                                else
                                {
                                    txtEmailAddressValue.Visibility = ViewStates.Gone;
                                    txtEmailAddress.Visibility = ViewStates.Gone;
                                    viewEmailAddress.Visibility = ViewStates.Gone;
                                }
                                // The invited-by row is set Visible explicitly as well as hidden,
                                // so its state depends only on this visitor's data.
                                if (!string.IsNullOrEmpty(objVisitor.InvitedByName))
                                {
                                    txtInvitedByName.Visibility = ViewStates.Visible;
                                    txtInvitedByNameValue.Visibility = ViewStates.Visible;
                                    viewInvitedByName.Visibility = ViewStates.Visible;
                                    txtInvitedByNameValue.Text = objVisitor.InvitedByName;
                                }
                                else
                                {
                                    txtInvitedByName.Visibility = ViewStates.Gone;
                                    txtInvitedByNameValue.Visibility = ViewStates.Gone;
                                    viewInvitedByName.Visibility = ViewStates.Gone;
                                }
                                // A visited visitor shows the ticked state, loses the submit
                                // button, and has IsSelected cleared so the check image can no
                                // longer be toggled.
                                if (objVisitor.IsVisited)
                                {
                                    imgApproved.SetImageResource(Resource.Drawable.ic_check);
                                    txtApproved.Text = Resources.GetString(Resource.String.Txt_Visited_Visitor);
                                    btnSubmit.Visibility = ViewStates.Gone;
                                    IsSelected = false;
                                }
                                else
                                {
                                    // An unvisited visitor starts unticked, with submit visible,
                                    // tapping enabled through IsSelected, and IsApproved reset so
                                    // that submit does nothing until the image is ticked.
                                    imgApproved.SetImageResource(Resource.Drawable.ic_un_check);
                                    txtApproved.Text = Resources.GetString(Resource.String.Txt_Approved_Visitor);
                                    btnSubmit.Visibility = ViewStates.Visible;
                                    IsSelected = true;
                                    IsApproved = false;
                                }
                            }
                            else
                            {
                                // With no visitor returned, the alert's OK button calls OkClick,
                                // which closes the screen.
                                Utils.ShowAlert(this, "", Resources.GetString(Resource.String.Lbl_No_Visitor), "", OkClick, Resources.GetString(Resource.String.Lbl_Ok));
                            }
                        }
                        else
                        {
                            Utils.CustomToast(this, response.ErrorMessage);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Dismisses the indicator when the fetch or the deserialization throws, so the
                // screen is not left blocked.
                LoadingIndicator.Instance.Dismiss();
                Utility.LogException(ex);
            }
        }
        /// <summary>
        /// Alert callback: closes the screen only when isClicked is true, and does nothing
        /// otherwise.
        /// </summary>
        private void OkClick(bool isClicked)
        {
            try
            {
                if (isClicked)
                {
                    this.OnBackPressed();
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        /// <summary>
        /// Colours the toolbar, makes it the support action bar, then enables the up arrow with the
        /// custom back icon; SupportActionBar can be configured only after SetSupportActionBar.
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
                SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_back);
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
