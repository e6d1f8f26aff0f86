/*
 * Shows one business slip fetched from the server, using an id passed in the launching Intent, and
 * offers Edit and Delete actions for slips the user has not received and is allowed to change.
 * OnCreate binds the views and fonts, hides both buttons and reads the "BusinessSlipId" and
 * "Received" extras, then LoadApi fetches the slip. OnResume fetches it again and attaches the
 * button handlers, which OnPause detaches. LoadApi keeps the first returned slip in a field.
 * BtnEdit_Click serializes that slip to JSON for ThankYouSlipActivity, while BtnDelete_Click
 * deletes by the stored id and leaves the screen on success. Exceptions in each handler are caught
 * and logged instead of propagating.
 */
using Android.OS;
using Android.App;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Support.V7.Widget;
using Newtonsoft.Json;
using System.Collections.Generic;
using System;

namespace CalleZo.Droid
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class DetailThankYouSlipActivity : BaseActivity
    {
        Android.Support.V7.Widget.Toolbar toolbar;
        Button btnDelete,btnEdit;
        TextView txtMemberNameValue, txtBusinessTypeValue, txtReferenceTypeValue, txtAmountValue;
        /// <summary>
        /// Taken from the "BusinessSlipId" Intent extra and stays 0 when that extra is absent; this
        /// value is what LoadApi fetches and BtnDelete_Click deletes.
        /// </summary>
        private int BusinessSlipId = 0;
        /// <summary>
        /// First slip from the last successful fetch, null before that. The buttons are only made
        /// visible after this field is assigned, so Edit always serializes a loaded slip.
        /// </summary>
        private BusinessSlip Buisnessslip;
        /// <summary>
        /// True when the screen was opened for a received slip; LoadApi then skips its button
        /// logic, so Edit and Delete stay hidden.
        /// </summary>
        bool IsReceived = false;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                // The base call has to run before SetContentView and the FindViewById lookups that
                // depend on it.
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.DetailThankYouSlip);
                toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
                var txtTitle = FindViewById<TextView>(Resource.Id.txtTitle);

                // Needs the toolbar found above; it installs the toolbar as the support action
                // bar, which is why SupportActionBar can be used on the next line. Its built-in
                // title is blanked because txtTitle carries the heading.
                SetUpActionBar();
                SupportActionBar.Title = string.Empty;

                txtTitle.Text = Resources.GetString(Resource.String.title_detail_thank_you);

                var txtMemberName = FindViewById<TextView>(Resource.Id.txtMemberName);
                txtMemberNameValue = FindViewById<TextView>(Resource.Id.txtMemberNameValue);
                var txtBusinessType = FindViewById<TextView>(Resource.Id.txtBusinessType);
                txtBusinessTypeValue = FindViewById<TextView>(Resource.Id.txtBusinessTypeValue);
                var txtReferenceType = FindViewById<TextView>(Resource.Id.txtReferenceType);
                txtReferenceTypeValue = FindViewById<TextView>(Resource.Id.txtReferenceTypeValue);
                var txtAmount = FindViewById<TextView>(Resource.Id.txtAmount);
                txtAmountValue = FindViewById<TextView>(Resource.Id.txtAmountValue);
                btnDelete = FindViewById<Button>(Resource.Id.btnDelete);
                btnEdit = FindViewById<Button>(Resource.Id.btnEdit);

                txtMemberName.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtMemberNameValue.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtBusinessType.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtBusinessTypeValue.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtReferenceType.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtReferenceTypeValue.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtAmount.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtAmountValue.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                btnDelete.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                btnEdit.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);

                txtTitle.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                // Both actions start hidden and are revealed only by LoadApi, once the fetched
                // slip reports CanEdit.
                btnDelete.Visibility = ViewStates.Gone;
                btnEdit.Visibility = ViewStates.Gone;


                // Missing extras default to id 0 and not received.
                BusinessSlipId = this.Intent.GetIntExtra("BusinessSlipId", 0);
                IsReceived = this.Intent.GetBooleanExtra("Received", false);
                if (IsReceived)
                {
                    btnDelete.Visibility = ViewStates.Gone;
                    btnEdit.Visibility = ViewStates.Gone;
                }
                // Android calls OnResume right after OnCreate, which starts a second fetch through
                // LoadApi.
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
                LoadApi();
                // Handlers are added on every resume and removed in OnPause, so each button keeps
                // exactly one subscription. The reload above also refreshes the details after the
                // user returns from the edit screen.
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
                // Mirrors the subscriptions made in OnResume.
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
                // The Home item, a successful delete, load failures and the alert's OK all route
                // through here, so each of them finishes the activity with the exit animation.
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
                switch (item.ItemId)
                {
                    // The toolbar's up arrow arrives as Android.Resource.Id.Home and is handled
                    // like the back key.
                    case Android.Resource.Id.Home:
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
        private void BtnEdit_Click(object sender, EventArgs e)
        {
            try
            {
                // Starts the edit screen with IsEdit set to true and the whole loaded slip as a
                // JSON string under "BusinessSlip".
                var intent = new Intent(this, typeof(ThankYouSlipActivity));
                intent.PutExtra("IsEdit", true);
                intent.PutExtra("BusinessSlip", JsonConvert.SerializeObject(Buisnessslip));
                this.StartActivity(intent);
                Utils.EnterAnim(this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// async void because it is an event handler. The loading indicator covers the awaited
        /// delete call.
        /// </summary>
        private async void BtnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                using (var objBuisnessslip = new BusinessSlipService())
                {
                    LoadingIndicator.Instance.Show(this, Resources.GetString(Resource.String.text_loading));
                    var response = await objBuisnessslip.DeleteBuisnessSlip(BusinessSlipId);
                    // Dismissed before the response is checked, so the indicator closes on both
                    // outcomes.
                    LoadingIndicator.Instance.Dismiss();
                    // A null response shows nothing, and the screen stays open.
                    if (response != null)
                    {
                        if (response.Status == StatusType.Success)
                        {
                            Utils.ToastMessage(this, Resources.GetString(Resource.String.item_deleted));
                            OnBackPressed();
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
                // An exception from the awaited call skips the earlier Dismiss, so it is repeated
                // here.
                LoadingIndicator.Instance.Dismiss();
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// async void, so OnCreate and OnResume start it without waiting. Offline, it closes the
        /// screen. Otherwise it fetches the slip, fills the four value fields and sets button
        /// visibility; an empty result opens an alert and a failed status closes the screen.
        /// </summary>
        private async void LoadApi()
        {
            try
            {
                // Offline: shows a toast and leaves without calling the service.
                if (Utils.IsNetworkAvailable == false)
                {
                    Utils.CustomToast(this, Resources.GetString(Resource.String.message_network));
                    OnBackPressed();
                    return;
                }
                using (var objBuisnessslip = new BusinessSlipService())
                {
                    LoadingIndicator.Instance.Show(this, Resources.GetString(Resource.String.text_loading));
                    var response = await objBuisnessslip.GetBuisnessSlip(BusinessSlipId, -1, -1, false);
                    LoadingIndicator.Instance.Dismiss();
                    if (response != null)
                    {
                        if (response.Status == StatusType.Success)
                        {
                            // Result is converted to a string and deserialized as a list; only the
                            // element at index 0 is shown.
                            var slip = response.Result.ToString().Deserialize<List<BusinessSlip>>();
                            if (slip.Count > 0)
                            {
                                Buisnessslip = slip[0];
                                if (IsReceived == false)
                                {
                                    if (Buisnessslip.CanEdit)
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
                                txtMemberNameValue.Text = Buisnessslip.MemberUserName;
                                txtAmountValue.Text = Buisnessslip.Amount.ToString();
                                // Any BusinessType other than New is labeled as repeat.
                                if (Buisnessslip.BusinessType == BusinessType.New)
                                {
                                    txtBusinessTypeValue.Text = Resources.GetString(Resource.String.text_new);
                                }
                                else
                                {
                                    txtBusinessTypeValue.Text = Resources.GetString(Resource.String.text_repeat);
                                }
                                // Three-way mapping: Inside and Outsite get their own labels, and
                                // every other value shows the "both" text.
                                if (Buisnessslip.ReferenceType == ReferenceType.Inside)
                                {
                                    txtReferenceTypeValue.Text = Resources.GetString(Resource.String.text_inside);
                                }
                                else if (Buisnessslip.ReferenceType == ReferenceType.Outsite)
                                {
                                    txtReferenceTypeValue.Text = Resources.GetString(Resource.String.text_outside);

                                }
                                else
                                {
                                    txtReferenceTypeValue.Text = Resources.GetString(Resource.String.text_both);

                                }
                            }
                            else
                            {
                                // Empty list: shows an alert whose OK callback, OkClick, closes
                                // the screen.
                                Utils.ShowAlert(this, "", Resources.GetString(Resource.String.common_data_not_found), "", OkClick, Resources.GetString(Resource.String.common_ok));
                            }
                        }
                        else
                        {
                            // Non-success status: shows the server's error message, then closes.
                            Utils.CustomToast(this, response.ErrorMessage);
                            OnBackPressed();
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

        /// <summary>
        /// Alert callback; leaves the screen only when isClicked is true.
        /// </summary>
        private void OkClick(bool isClicked)
        {
            try
            {
                if (isClicked)
                {
                    OnBackPressed();
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

          /// <summary>
          /// Colors the toolbar from Utils, installs it as the support action bar and shows the
          /// back drawable as the up indicator. Must run after the toolbar is found and before
          /// SupportActionBar is used.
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
                SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.back);
                Utils.EditToolbar(toolbar, this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
    }
}
