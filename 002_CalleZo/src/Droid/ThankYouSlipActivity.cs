/*
 * Lets the user create or edit a business slip: choose a member, a New or Repeat business type,
 * one of three reference types and an amount, then send it to the business slip service. OnCreate
 * builds the screen and, when the intent carries IsEdit, fills it from a JSON BusinessSlip extra;
 * otherwise it preselects New and Inside. The toggle choices live only in each TextView's Selected
 * flag, which the click handlers keep to one per group and BtnSubmit_Click reads back. The member
 * is picked in MemberSelectionActivity under request code 1 and returns through OnActivityResult.
 * Click handlers are attached in OnResume and detached in OnPause.
 */
using System;
using System.Text;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Newtonsoft.Json;
using Android.Graphics;
using Android.Text.Style;
using Java.Lang;
using Plugin.Permissions;
using Android.Support.V7.Widget;

namespace CalleZo.Droid
{
    [Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class ThankYouSlipActivity : BaseActivity
    {
        const string LogFilePath = "/Users/developer/Documents/Projects/Workspace/Final SOLVETRA/SOLVETRA/CalleZo/Droid/Activity/Thank You/ThankYouSlipActivity.cs";

        /// <summary>
        /// Holds the chosen member; only its Id (checked before submit and copied into the slip)
        /// and its Name (shown in the member row) are used. It starts empty, so submit refuses
        /// until a member is picked or edit mode copies in the slip's member id.
        /// </summary>
        Member objMemberSelection = new Member();
        /// <summary>
        /// The slip sent on submit. In edit mode it is replaced by the deserialized intent extra,
        /// so fields this screen never touches go back to the service as they arrived; otherwise it
        /// is a new, empty slip.
        /// </summary>
        BusinessSlip businesslip = new BusinessSlip();
        Android.Support.V7.Widget.Toolbar toolbar;
        Button btnSubmit;
        TextView txtNew, txtRepeat, txtInside, txtOutside, txtTier, txtMemberNameValue;
        EditText edtAmount;
        RelativeLayout  rltMemberName;
        /// <summary>
        /// Set once in OnCreate from the IsEdit extra, false when the extra is absent. It chooses
        /// prefill or defaults, the submit button label and which success message is shown.
        /// </summary>
        bool IsEdit = false;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);

                SetContentView(Resource.Layout.ThankYouSlip);

                toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
                var txtTitle = FindViewById<TextView>(Resource.Id.txtTitle);
                // SetUpActionBar uses the toolbar found above, so the lookup must come first;
                // SupportActionBar is only available after SetUpActionBar has called
                // SetSupportActionBar, which is why the title is cleared after it.
                SetUpActionBar();
                SupportActionBar.Title = string.Empty;
                txtTitle.Text = Resources.GetString(Resource.String.lbl_new_thank_you_slip);

                var txt_MemberName = FindViewById<TextView>(Resource.Id.txt_MemberName);
                rltMemberName = FindViewById<RelativeLayout>(Resource.Id.rlt_MemberName);
                txtMemberNameValue = FindViewById<TextView>(Resource.Id.txt_MembernameValue);
                var txt_TYPE = FindViewById<TextView>(Resource.Id.txt_TYPE);
                txtNew = FindViewById<TextView>(Resource.Id.txt_New);
                txtRepeat = FindViewById<TextView>(Resource.Id.txt_Repeat);
                var txt_REFERRAL = FindViewById<TextView>(Resource.Id.txt_REFERRAL);
                txtInside = FindViewById<TextView>(Resource.Id.txt_Inside);
                txtOutside = FindViewById<TextView>(Resource.Id.txt_Outside);
                txtTier = FindViewById<TextView>(Resource.Id.txt_Tier);
                var txt_AMOUNT = FindViewById<TextView>(Resource.Id.txt_AMOUNT);
                edtAmount = FindViewById<EditText>(Resource.Id.edtAmount);
                btnSubmit = FindViewById<Button>(Resource.Id.btnSubmit);


                txt_MemberName.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtMemberNameValue.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txt_TYPE.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtNew.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);

                txtRepeat.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txt_REFERRAL.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtInside.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtOutside.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);

                txtTier.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txt_AMOUNT.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                edtAmount.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                btnSubmit.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                txtTitle.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);

                // Placeholder label until a member is known; RltMemberName_Click passes whatever
                // this row shows on to the member picker.
                txtMemberNameValue.Text = Resources.GetString(Resource.String.lbl_ChangeMembers);

                IsEdit = this.Intent.GetBooleanExtra("IsEdit",false);
                if (IsEdit)
                {
                    // Edit mode expects a JSON BusinessSlip under the BusinessSlip extra; if the
                    // extra is missing or malformed, deserialization throws, the catch below logs
                    // it and the rest of OnCreate is skipped.
                    businesslip = JsonConvert.DeserializeObject<BusinessSlip>(this.Intent.GetStringExtra("BusinessSlip"));
                    txtMemberNameValue.Text = businesslip.MemberUserName;
                    // Only the Id is restored into the member object, so the submit check passes
                    // without reopening the picker; the row shows the slip's MemberUserName
                    // instead of a member Name.
                    objMemberSelection.Id = businesslip.MemberUserId;
                    edtAmount.Text = businesslip.Amount.ToString();

                    // Any business type other than New is shown as Repeat. Only the chosen toggle
                    // is restyled here; the others keep the look set in the layout.
                    if (businesslip.BusinessType == BusinessType.New)
                    {
                        txtNew.Selected = true;
                        txtNew.SetBackgroundResource(Resource.Drawable.left_rounded_selected_white);
                        txtNew.SetTextColor(Resources.GetColor(Resource.Color.White));
                    }
                    else
                    {
                        txtRepeat.Selected = true;
                        txtRepeat.SetBackgroundResource(Resource.Drawable.left_rounded_selected_white);
                        txtRepeat.SetTextColor(Resources.GetColor(Resource.Color.White));
                    }
                    // Inside and Outsite each have their own toggle; every other reference type
                    // falls through to the tier toggle.
                    if (businesslip.ReferenceType == ReferenceType.Inside)
                    {
                        txtInside.Selected = true;
                        txtInside.SetBackgroundResource(Resource.Drawable.middle_rounded_selected);
                        txtInside.SetTextColor(Resources.GetColor(Resource.Color.White));
                    }
                    else if (businesslip.ReferenceType == ReferenceType.Outsite)
                    {
                        txtOutside.Selected = true;
                        txtOutside.SetBackgroundResource(Resource.Drawable.middle_rounded_selected);
                        txtOutside.SetTextColor(Resources.GetColor(Resource.Color.White));
                    }
                    else
                    {
                        txtTier.Selected = true;
                        txtTier.SetBackgroundResource(Resource.Drawable.middle_rounded_selected);
                        txtTier.SetTextColor(Resources.GetColor(Resource.Color.White));
                    }

                    btnSubmit.Text = Resources.GetString(Resource.String.lbl_UpdateBSlip);

                }
                else
                {
                    // Create mode starts with New and Inside chosen, so each toggle group has one
                    // selected item before the user touches anything.
                    txtNew.SetBackgroundResource(Resource.Drawable.left_rounded_selected_white);
                    txtNew.SetTextColor(Resources.GetColor(Resource.Color.White));
                    txtRepeat.SetBackgroundResource(Resource.Drawable.left_rounded_selected_white_bordered);
                    txtRepeat.SetTextColor(Resources.GetColor(Resource.Color.black_overlay));
                    txtInside.SetBackgroundResource(Resource.Drawable.middle_rounded_selected);
                    txtOutside.SetBackgroundResource(Resource.Drawable.middle_rounded);
                    txtTier.SetBackgroundResource(Resource.Drawable.middle_rounded);
                    txtInside.SetTextColor(Resources.GetColor(Resource.Color.White));
                    txtOutside.SetTextColor(Resources.GetColor(Resource.Color.black_overlay));
                    txtTier.SetTextColor(Resources.GetColor(Resource.Color.black_overlay));
                    txtNew.Selected = true;
                    txtInside.Selected = true;

                }
            }
            catch (System.Exception ex)
            {
                Utility.LogException(ex, LogFilePath, "OnCreate", 130);
            }
        }

        protected override void OnResume()
        {
            try
            {
                base.OnResume();
                // Handlers are attached here and removed in OnPause, so each pause/resume cycle
                // leaves one subscription per event instead of stacking duplicates that would run
                // several times per click.
                btnSubmit.Click += BtnSubmit_Click;
                txtNew.Click += TxtNew_Click;
                txtRepeat.Click += TxtRepeat_Click;
                txtInside.Click += TxtInside_Click;
                txtOutside.Click += TxtOutside_Click;
                txtTier.Click += TxtTier_Click;
                rltMemberName.Click += RltMemberName_Click;

            }
            catch (System.Exception ex)
            {
                Utility.LogException(ex, LogFilePath, "OnResume", 148);
            }
        }
        protected override void OnPause()
        {
            try
            {
                base.OnPause();
                btnSubmit.Click -= BtnSubmit_Click;
                txtNew.Click -= TxtNew_Click;
                txtRepeat.Click -= TxtRepeat_Click;
                txtInside.Click -= TxtInside_Click;
                txtOutside.Click -= TxtOutside_Click;
                txtTier.Click -= TxtTier_Click;
                rltMemberName.Click -= RltMemberName_Click;

            }
            catch (System.Exception ex)
            {
                Utility.LogException(ex, LogFilePath, "OnPause", 167);
            }
        }

       
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);
                // Request code 1 matches the StartActivityForResult call in RltMemberName_Click;
                // any result other than Ok leaves the previously chosen member in place.
                if (requestCode == 1 && resultCode == Result.Ok)
                {
                    // The picker returns the member as JSON under MemberSelection; its Id feeds
                    // the submit check and the slip, its Name the label.
                    objMemberSelection = JsonConvert.DeserializeObject<Member>(data.GetStringExtra("MemberSelection"));
                    txtMemberNameValue.Text = objMemberSelection.Name;
                }
            }
            catch (System.Exception ex)
            {
                Utility.LogException(ex, LogFilePath, "OnActivityResult", 183);
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                switch (item.ItemId)
                {
                    // The up arrow set in SetUpActionBar arrives as the Home item and is handled
                    // exactly like the back button.
                    case Android.Resource.Id.Home:
                        OnBackPressed();
                        return true;

                    default:
                        return base.OnOptionsItemSelected(item);
                }
            }
            catch (System.Exception ex)
            {
                Utility.LogException(ex, LogFilePath, "OnOptionsItemSelected", 201);
                return base.OnOptionsItemSelected(item);
            }
        }

        public override void OnBackPressed()
        {
            try
            {
                // Closes the screen and plays the shared exit animation; the toolbar Home item and
                // a successful submit both end up here too.
                base.OnBackPressed();
                this.Finish();
                Utils.ExitAnim(this);

            }
            catch (System.Exception ex)
            {
                Utility.LogException(ex, LogFilePath, "OnBackPressed", 215);
            }
        }


        private void RltMemberName_Click(object sender, EventArgs e)
        {
            try
            {
                {
                    Intent obj = new Intent(this, typeof(MemberSelectionActivity));
                    // The current label text goes to the picker under Membername, with
                    // IsThankyouSlipPage marking which screen asked; the answer comes back through
                    // OnActivityResult.
                    obj.PutExtra("Membername", txtMemberNameValue.Text.ToString());
                    obj.PutExtra("IsThankyouSlipPage", true);
                    StartActivityForResult(obj, 1);
                    Utils.EnterAnim(this);
                }
            }
            catch (System.Exception ex)
            {
                Utility.LogException(ex, LogFilePath, "RltMemberName_Click", 231);
            }
        }
        private async void BtnSubmit_Click(object sender, EventArgs e)
        {
            try
            {
                // Checks run in order and stop at the first failure: network, then a member Id,
                // then a non-empty amount. Each failure only shows a toast and nothing is sent.
                if (!Utils.IsNetworkAvailable)
                {
                    Utils.CustomToast(this, this.Resources.GetString(Resource.String.no_network_available));
                }
                else
                {
                    if (string.IsNullOrEmpty(objMemberSelection.Id))
                        Utils.ToastMessage(this, string.Format(this.Resources.GetString(Resource.String.select_field_validation_msg), this.Resources.GetString(Resource.String.lbl_members).ToLower()));
                    else if (string.IsNullOrEmpty(edtAmount.Text))
                        Utils.ToastMessage(this, string.Format(this.Resources.GetString(Resource.String.select_field_validation_msg), this.Resources.GetString(Resource.String.lbl_amount).ToLower()));
                    else
                    {
                        // call service for submit referral

                        if (IsEdit)
                            businesslip.BusinessSlipId = businesslip.BusinessSlipId;
                        businesslip.MemberUserId = objMemberSelection.Id;
                        // The Selected flags kept by the toggle handlers decide both enums; if no
                        // toggle in a group were selected, the slip would keep whatever value it
                        // already held.
                        if (txtNew.Selected)
                            businesslip.BusinessType = BusinessType.New;
                        else if (txtRepeat.Selected)
                            businesslip.BusinessType = BusinessType.Repeat;
                        if (txtInside.Selected)
                            businesslip.ReferenceType = ReferenceType.Inside;
                        else if (txtOutside.Selected)
                            businesslip.ReferenceType = ReferenceType.Outsite;
                        else if (txtTier.Selected)
                            businesslip.ReferenceType = ReferenceType.Tier3;
                        businesslip.Amount = Convert.ToDouble(edtAmount.Text);

                        try
                        {
                            // The service object is disposed when this block ends, after the
                            // awaited call has completed.
                            using (var objBusinessSlip = new BusinessSlipService())
                            {
                                // The loading indicator covers only the awaited call. It is
                                // dismissed on the normal path and again in the catch below, so an
                                // exception from the service does not leave it on screen.
                                LoadingIndicator.Instance.Show(this,Resources.GetString(Resource.String.lbl_progress_dlg_auth));
                                var response = await objBusinessSlip.Referral(businesslip);
                                LoadingIndicator.Instance.Dismiss();

                                // A null response shows no message and keeps the form open as it
                                // was.
                                if (response != null)
                                {
                                    if (response.Status == StatusType.Success)
                                    {
                                        if (IsEdit)
                                            Utils.CustomToast(this, Resources.GetString(Resource.String.succMsgAmountUpdated));
                                        else
                                            Utils.CustomToast(this, Resources.GetString(Resource.String.succMsgAmountSubmitted));
                                        // On success the screen closes through OnBackPressed; on a
                                        // failed status it stays open and shows the service's
                                        // error text.
                                        OnBackPressed();
                                    }
                                    else
                                    {
                                        Utils.CustomToast(this, response.ErrorMessage);
                                    }
                                }
                            }
                        }
                        catch (System.Exception ex)
                        {
                            // Dismiss is repeated here because an exception thrown by Referral
                            // skips the Dismiss call above.
                            LoadingIndicator.Instance.Dismiss();
                            Utility.LogException(ex, LogFilePath, "BtnSubmit_Click", 316);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                Utility.LogException(ex, LogFilePath, "BtnSubmit_Click", 321);
            }
        }
        private void TxtNew_Click(object sender, EventArgs e)
        {
            try
            {
                // New and Repeat form a two-way toggle: selecting one clears the other, and the
                // swapped backgrounds and text colours mirror the Selected state that
                // BtnSubmit_Click reads.
                txtNew.Selected = true;
                txtRepeat.Selected = false;
                txtNew.SetBackgroundResource(Resource.Drawable.left_rounded_selected_white);
                txtNew.SetTextColor(Resources.GetColor(Resource.Color.White));
                txtRepeat.SetBackgroundResource(Resource.Drawable.left_rounded_selected_white_bordered);
                txtRepeat.SetTextColor(Resources.GetColor(Resource.Color.black_overlay));
            }
            catch (System.Exception ex)
            {
                Utility.LogException(ex, LogFilePath, "TxtNew_Click", 337);
            }
        }
        private void TxtRepeat_Click(object sender, EventArgs e)
        {
            try
            {
                // Same as TxtNew_Click with the two roles swapped.
                txtRepeat.Selected = true;
                txtNew.Selected = false;
                txtRepeat.SetBackgroundResource(Resource.Drawable.left_rounded_selected_white);
                txtRepeat.SetTextColor(Resources.GetColor(Resource.Color.White));
                txtNew.SetBackgroundResource(Resource.Drawable.left_rounded_selected_white_bordered);
                txtNew.SetTextColor(Resources.GetColor(Resource.Color.black_overlay));
            }
            catch (System.Exception ex)
            {
                Utility.LogException(ex, LogFilePath, "TxtRepeat_Click", 354);
            }
        }
        private void TxtInside_Click(object sender, EventArgs e)
        {
            try
            {
                // Inside, Outside and Tier form a three-way toggle: the clicked one gets the
                // filled style with white text and the other two are cleared to the plain style.
                txtInside.Selected = true;
                txtOutside.Selected = false ;
                txtTier.Selected = false ;
                txtInside.SetBackgroundResource(Resource.Drawable.middle_rounded_selected);
                txtOutside.SetBackgroundResource(Resource.Drawable.middle_rounded);
                txtTier.SetBackgroundResource(Resource.Drawable.middle_rounded);

                txtInside.SetTextColor(Resources.GetColor(Resource.Color.White));
                txtOutside.SetTextColor(Resources.GetColor(Resource.Color.black_overlay));
                txtTier.SetTextColor(Resources.GetColor(Resource.Color.black_overlay));
            }
            catch (System.Exception ex)
            {
                Utility.LogException(ex, LogFilePath, "TxtInside_Click", 373);
            }
        }
        private void TxtOutside_Click(object sender, EventArgs e)
        {
            try
            {
                // Same three-way toggle as TxtInside_Click, with Outside as the chosen item.
                txtOutside.Selected = true;
                txtInside.Selected = false;
                txtTier.Selected = false;
                txtOutside.SetBackgroundResource(Resource.Drawable.middle_rounded_selected);
                txtInside.SetBackgroundResource(Resource.Drawable.middle_rounded);
                txtTier.SetBackgroundResource(Resource.Drawable.middle_rounded);

                txtOutside.SetTextColor(Resources.GetColor(Resource.Color.White));
                txtInside.SetTextColor(Resources.GetColor(Resource.Color.black_overlay));
                txtTier.SetTextColor(Resources.GetColor(Resource.Color.black_overlay));
            }
            catch (System.Exception ex)
            {
                Utility.LogException(ex, LogFilePath, "TxtOutside_Click", 393);
            }
        }
        private void TxtTier_Click(object sender, EventArgs e)
        {
            try
            {
                 // Same three-way toggle as TxtInside_Click, with Tier as the chosen item.
                 txtTier.Selected = true;
                txtInside.Selected = false;
                txtOutside.Selected = false;
                txtTier.SetBackgroundResource(Resource.Drawable.middle_rounded_selected);
                txtInside.SetBackgroundResource(Resource.Drawable.middle_rounded);
                txtOutside.SetBackgroundResource(Resource.Drawable.middle_rounded);

                txtTier.SetTextColor(Resources.GetColor(Resource.Color.White));
                txtInside.SetTextColor(Resources.GetColor(Resource.Color.black_overlay));
                txtOutside.SetTextColor(Resources.GetColor(Resource.Color.black_overlay));
            }
            catch (System.Exception ex)
            {
                Utility.LogException(ex, LogFilePath, "TxtTier_Click", 413);
            }
        }

        /// <summary>
        /// Installs the toolbar as the support action bar with the shared navigation colours and a
        /// white back arrow as the up indicator, which OnOptionsItemSelected receives as Home.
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
                SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.white_back_normal);
                Utils.EditToolbar(toolbar,this);
            }
            catch (System.Exception ex)
            {
                Utility.LogException(ex, LogFilePath, "SetUpActionBar", 431);
            }
        }

    }
}
