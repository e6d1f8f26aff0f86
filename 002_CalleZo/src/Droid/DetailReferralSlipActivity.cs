/*
 * Shows one referral slip fetched from the server by the id passed in the launching intent, and
 * lets its owner edit or delete it. OnCreate finds the views, sets their fonts, reads the intent
 * extras and starts LoadApi. LoadApi fills the fields, hides rows whose values are empty and
 * decides whether the edit and delete buttons appear. The loaded referral is kept in a field so
 * the edit button can hand it, as JSON, to ReferralSlipActivity. Button handlers are attached in
 * OnResume and removed in OnPause, and every exit path goes through OnBackPressed.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;

namespace CalleZo.Droid
{
    [Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class DetailReferralSlipActivity : BaseActivity
    {
        #region Declaration
        /// <summary>
        /// Assigned in OnCreate before SetUpActionBar runs, because SetUpActionBar styles it and
        /// installs it as the support action bar.
        /// </summary>
        private Android.Support.V7.Widget.Toolbar toolbar;
        private Button btnDelete, btnEdit;
        /// <summary>
        /// Value views are kept as fields because LoadApi fills them after OnCreate has returned.
        /// </summary>
        private TextView txtMemberNameValue, txtContactNameValue, txtMobileValue, txtBusinessTypeValue, txtEmailAddressValue, txtAddressValue, txtDescriptionValue;
        /// <summary>
        /// For each optional row, LoadApi hides the label, the value and the companion view
        /// together when the referral has no value for that row.
        /// </summary>
        private TextView txtAddress, txtEmailAddress, txtDescription, txtMobile;
        private View viewAddress, viewDescription, viewEmailAddress, viewMobile;
        /// <summary>
        /// Read from the "ReferralId" intent extra and 0 when that extra is absent; the same id is
        /// used both to fetch and to delete the slip.
        /// </summary>
        private int ReferralId;
        /// <summary>
        /// Referral currently on screen, null until LoadApi gets a non-empty result; the edit
        /// button serializes this object.
        /// </summary>
        private Referral objRefferal;
        /// <summary>
        /// Read from the "Received" extra; when it is true, LoadApi skips the CanEdit check, so
        /// edit and delete stay hidden.
        /// </summary>
        private bool IsReceived;
        #endregion
        #region Override method
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);

                // The layout must be set before any FindViewById call, or the lookups return null.
                SetContentView(Resource.Layout.DetailReferralSlipLayout);
                toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
                var txtHeader = FindViewById<TextView>(Resource.Id.txtHeader);
                // SupportActionBar is null until SetUpActionBar calls SetSupportActionBar, so the
                // title line must come after this call.
                SetUpActionBar();
                // The title is blanked because the header TextView below shows the screen name
                // instead.
                SupportActionBar.Title = string.Empty;
                txtHeader.Text = this.Resources.GetString(Resource.String.strDetailsOfReferralSlip);

                var txtMemberName = FindViewById<TextView>(Resource.Id.txtMemberName);
                txtMemberNameValue = FindViewById<TextView>(Resource.Id.txtMemberNameValue);
                var txtContactName = FindViewById<TextView>(Resource.Id.txtContactName);
                txtContactNameValue = FindViewById<TextView>(Resource.Id.txtContactNameValue);
                var txtBusinessType = FindViewById<TextView>(Resource.Id.txtBusinessType);
                txtBusinessTypeValue = FindViewById<TextView>(Resource.Id.txtBusinessTypeValue);

                txtAddress = FindViewById<TextView>(Resource.Id.txtAddress);
                txtAddressValue = FindViewById<TextView>(Resource.Id.txtAddressValue);
                txtMobile = FindViewById<TextView>(Resource.Id.txtMobile);
                txtMobileValue = FindViewById<TextView>(Resource.Id.txtMobileValue);
                txtEmailAddress = FindViewById<TextView>(Resource.Id.txtEmailAddress);
                txtEmailAddressValue = FindViewById<TextView>(Resource.Id.txtEmailAddressValue);
                txtDescription = FindViewById<TextView>(Resource.Id.txtDescription);
                txtDescriptionValue = FindViewById<TextView>(Resource.Id.txtDescriptionValue);

                viewAddress = FindViewById<View>(Resource.Id.viewAddress);
                viewDescription = FindViewById<View>(Resource.Id.viewDescription);
                viewMobile = FindViewById<View>(Resource.Id.viewMobile);
                viewEmailAddress = FindViewById<View>(Resource.Id.viewEmailAddress);

                btnDelete = FindViewById<Button>(Resource.Id.btnDelete);
                btnEdit = FindViewById<Button>(Resource.Id.btnEdit);

                // Labels and values use the regular Roboto face from FontFactory, while the
                // buttons and the header use the medium face.
                txtMemberName.SetTypeface(FontFactory.GetRobotoRegular(this), Android.Graphics.TypefaceStyle.Normal);
                txtMemberNameValue.SetTypeface(FontFactory.GetRobotoRegular(this), Android.Graphics.TypefaceStyle.Normal);
                txtContactName.SetTypeface(FontFactory.GetRobotoRegular(this), Android.Graphics.TypefaceStyle.Normal);
                txtContactNameValue.SetTypeface(FontFactory.GetRobotoRegular(this), Android.Graphics.TypefaceStyle.Normal);
                txtBusinessType.SetTypeface(FontFactory.GetRobotoRegular(this), Android.Graphics.TypefaceStyle.Normal);
                txtBusinessTypeValue.SetTypeface(FontFactory.GetRobotoRegular(this), Android.Graphics.TypefaceStyle.Normal);
                txtAddress.SetTypeface(FontFactory.GetRobotoRegular(this), Android.Graphics.TypefaceStyle.Normal);
                txtAddressValue.SetTypeface(FontFactory.GetRobotoRegular(this), Android.Graphics.TypefaceStyle.Normal);
                txtMobile.SetTypeface(FontFactory.GetRobotoRegular(this), Android.Graphics.TypefaceStyle.Normal);
                txtMobileValue.SetTypeface(FontFactory.GetRobotoRegular(this), Android.Graphics.TypefaceStyle.Normal);
                txtEmailAddress.SetTypeface(FontFactory.GetRobotoRegular(this), Android.Graphics.TypefaceStyle.Normal);
                txtEmailAddressValue.SetTypeface(FontFactory.GetRobotoRegular(this), Android.Graphics.TypefaceStyle.Normal);
                txtDescription.SetTypeface(FontFactory.GetRobotoRegular(this), Android.Graphics.TypefaceStyle.Normal);
                txtDescriptionValue.SetTypeface(FontFactory.GetRobotoRegular(this), Android.Graphics.TypefaceStyle.Normal);
                btnDelete.SetTypeface(FontFactory.GetRobotoMedium(this), Android.Graphics.TypefaceStyle.Normal);
                btnEdit.SetTypeface(FontFactory.GetRobotoMedium(this), Android.Graphics.TypefaceStyle.Normal);
                txtHeader.SetTypeface(FontFactory.GetRobotoMedium(this), Android.Graphics.TypefaceStyle.Normal);
                // Both buttons start hidden and only LoadApi can reveal them, after a referral
                // with CanEdit has been assigned, so edit is never reachable with a null referral.
                btnDelete.Visibility = ViewStates.Gone;
                btnEdit.Visibility = ViewStates.Gone;
                // Missing extras default to 0 and false.
                ReferralId = this.Intent.GetIntExtra("ReferralId", 0);
                IsReceived = this.Intent.GetBooleanExtra("Received", false);
                // Received slips keep both buttons hidden, and LoadApi leaves them that way.
                if (IsReceived)
                {
                    btnDelete.Visibility = ViewStates.Gone;
                    btnEdit.Visibility = ViewStates.Gone;
                }
                // LoadApi is async void, so OnCreate returns before the fetch finishes and the
                // fields stay empty until it does.
                LoadApi();

            }
            catch (Exception ex)
            {
                // Any failure during setup is only logged, and the activity stays open in whatever
                // state it reached.
                Utility.LogException(ex);
            }
        }

        protected override void OnResume()
        {
            try
            {
                base.OnResume();
                // Reloading on every resume refreshes the slip after the user returns from the
                // edit screen; on first start this runs right after the load already started in
                // OnCreate.
                LoadApi();
                // Handlers are added here and removed in OnPause, so each button holds one
                // subscription while the screen is in front.
                btnDelete.Click += BtnDelete_Click;
                btnEdit.Click += BtnEdit_Click;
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
                btnDelete.Click -= BtnDelete_Click;
                btnEdit.Click -= BtnEdit_Click;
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
                // Home is the up arrow enabled in SetUpActionBar; sending it to OnBackPressed
                // makes it close the screen the same way the back key does.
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
                // If handling throws, the item is passed to the base implementation.
                return base.OnOptionsItemSelected(item);
            }
        }
        #endregion

        #region Button Click
        /// <summary>
        /// Opens ReferralSlipActivity in edit mode, passing the loaded referral as a JSON string
        /// under "ReferralSlip" with "IsEdit" set to true.
        /// </summary>
        private void BtnEdit_Click(object sender, EventArgs e)
        {

            try
            {
                Intent newReferral = new Intent(this, typeof(ReferralSlipActivity));
                newReferral.PutExtra("IsEdit", true);
                newReferral.PutExtra("ReferralSlip", JsonConvert.SerializeObject(objRefferal));
                // This screen stays underneath, so coming back triggers OnResume and a fresh
                // LoadApi that shows the edited values.
                StartActivity(newReferral);
                Utils.EnterAnim(this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        /// <summary>
        /// Deletes the slip by ReferralId and closes the screen on success. A failed status shows
        /// the server's ErrorMessage and keeps the screen open, and a null response only dismisses
        /// the indicator.
        /// </summary>
        private async void BtnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                using (ReferralService objReffral = new ReferralService())
                {
                    // The indicator is shown before the await and dismissed after it, and it is
                    // dismissed again in the catch so a throwing call does not leave it on screen.
                    LoadingIndicator.Instance.Show(this, this.Resources.GetString(Resource.String.please_wait));
                    JResponse objResponse = await objReffral.DeleteReferral(ReferralId);
                    LoadingIndicator.Instance.Dismiss();
                    if (objResponse != null)
                    {
                        if (objResponse.Status == StatusType.Success)
                        {
                            Utils.ToastMessage(this, this.Resources.GetString(Resource.String.msgDeleted));
                            this.OnBackPressed();
                        }
                        else
                        {
                            Utils.CustomToast(this, objResponse.ErrorMessage);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoadingIndicator.Instance.Dismiss();
                Utility.LogException(ex);
            }
        }
        #endregion

        #region Api Call
        /// <summary>
        /// Fetches the slip for ReferralId and fills the screen. With no network it shows an error
        /// toast and closes at once without calling the service.
        /// </summary>
        private async void LoadApi()
        {
            try
            {
                if (!Utils.IsNetworkAvailable)
                {
                    Utils.CustomToast(this, this.Resources.GetString(Resource.String.msgSwrWentWrong));
                    this.OnBackPressed();
                    return;
                }
                using (ReferralService objReffral = new ReferralService())
                {
                    LoadingIndicator.Instance.Show(this, this.Resources.GetString(Resource.String.please_wait));
                    JResponse objResponse = await objReffral.GetReferral(ReferralId, -1, -1, false);
                    LoadingIndicator.Instance.Dismiss();
                    if (objResponse != null)
                    {
                        if (objResponse.Status == StatusType.Success)
                        {
                            // The result is turned back into a string and deserialized as a list.
                            // Only its first element is shown, and an empty list leads to the
                            // not-found alert.
                            List<Referral> lstReferral = (objResponse.Result.ToString()).Deserialize<List<Referral>>();
                            if (lstReferral.Count > 0)
                            {
                                objRefferal = lstReferral[0];
                                // Edit and delete are shown only for slips that were not received
                                // and whose CanEdit is true, and a reload that finds CanEdit false
                                // hides them again.
                                if (!IsReceived)
                                {
                                    if (objRefferal.CanEdit)
                                    {
                                        btnDelete.Visibility = ViewStates.Visible;
                                        btnEdit.Visibility = ViewStates.Visible;
                                    }
                                    else
                                    {
                                        btnDelete.Visibility = ViewStates.Gone;
                                        btnEdit.Visibility = ViewStates.Gone;
                                    }
                                }
                                txtMemberNameValue.Text = objRefferal.MemberUserName;
                                txtContactNameValue.Text = objRefferal.ContactName;

                                #region Mobile
                                // A null or empty contact number hides the whole mobile row, so no
                                // blank row is left on screen; email, address and description
                                // follow the same rule below.
                                if (!string.IsNullOrEmpty(objRefferal.ContactNo))
                                {
                                    txtMobileValue.Text = objRefferal.ContactNo;
                                }
                                else
                                {
                                    txtMobileValue.Visibility = ViewStates.Gone;
                                    txtMobile.Visibility = ViewStates.Gone;
                                    viewMobile.Visibility = ViewStates.Gone;
                                }
                                #endregion Mobile

                                #region Email
                                if (!string.IsNullOrEmpty(objRefferal.Email))
                                {
                                    txtEmailAddressValue.Text = objRefferal.Email;
                                }
                                else
                                {
                                    txtEmailAddressValue.Visibility = ViewStates.Gone;
                                    txtEmailAddress.Visibility = ViewStates.Gone;
                                    viewEmailAddress.Visibility = ViewStates.Gone;
                                }
                                #endregion Email
                                // Any BusinessType other than Inside is shown as Outside.
                                if (objRefferal.BusinessType == ReferenceType.Inside)
                                {
                                    txtBusinessTypeValue.Text = this.Resources.GetString(Resource.String.Inside);
                                }
                                else
                                {
                                    txtBusinessTypeValue.Text = this.Resources.GetString(Resource.String.Outside);
                                }

                                #region Address
                                if (!string.IsNullOrEmpty(objRefferal.Address))
                                {
                                    txtAddressValue.Text = objRefferal.Address;
                                }
                                else
                                {
                                    txtAddress.Visibility = ViewStates.Gone;
                                    txtAddressValue.Visibility = ViewStates.Gone;
                                    viewAddress.Visibility = ViewStates.Gone;
                                }
                                #endregion Address

                                #region Description
                                if (!string.IsNullOrEmpty(objRefferal.Description))
                                {
                                    txtDescriptionValue.Text = objRefferal.Description;
                                }
                                else
                                {
                                    txtDescription.Visibility = ViewStates.Gone;
                                    txtDescriptionValue.Visibility = ViewStates.Gone;
                                    viewDescription.Visibility = ViewStates.Gone;
                                }
                                #endregion Description
                            }
                            else
                            {
                                // The alert's OK button calls OkClick, which closes the screen.
                                Utils.ShowAlert(this, "", this.Resources.GetString(Resource.String.msgRecordNotFound), "", OkClick, this.Resources.GetString(Resource.String.Ok));
                            }
                        }
                        else
                        {
                            // A non-success status shows the server message and closes the screen,
                            // whereas a null response does nothing beyond dismissing the
                            // indicator.
                            Utils.CustomToast(this, objResponse.ErrorMessage);
                            this.OnBackPressed();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The indicator is dismissed here too, so an exception during the fetch or while
                // filling views does not leave it up.
                LoadingIndicator.Instance.Dismiss();
                Utility.LogException(ex);
            }
        }
        #endregion

        #region Custom Methods
        /// <summary>
        /// Callback for the not-found alert; it closes the screen only when isClicked is true.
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
        /// Colours the toolbar from Utils, installs it as the support action bar and enables the up
        /// arrow that OnOptionsItemSelected handles as Home. The toolbar field must already be
        /// assigned when this runs.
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
