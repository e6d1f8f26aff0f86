/*
 * Collects a support request from three inputs: a purpose picked from a fixed list in a dialog, a
 * title and a description. It sends them through UserService.ContactUs. RltSelectPurpose_Click
 * builds the choices, and SelectPurposeDialog writes the chosen one into txtSelectPurposeValue,
 * which BtnSubmit_Click later reads as the purpose. Submitting checks connectivity and then each
 * field in order, stopping at the first failure with a toast. A successful response thanks the
 * user and closes the screen.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace CalleZo.Droid {
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class CreateSupportRequestActivity : BaseActivity {
        private Android.Support.V7.Widget.Toolbar toolbar;
        private Button btnSubmit;
        private EditText edtTitle, edtDescription;
        /// <summary>
        /// Holds the chosen purpose; empty text here is how BtnSubmit_Click knows no purpose was
        /// picked.
        /// </summary>
        private TextView txtSelectPurposeValue;
        private RelativeLayout rltSelectPurpose;

        /// <summary>
        /// Only finds views and applies fonts, while click handlers are attached in OnResume.
        /// SetUpActionBar runs before SupportActionBar.Title is set because the action bar exists
        /// only after the toolbar is installed.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState) {
            try {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.layout_create_support_request);
                toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
                TextView txt_header_text = FindViewById<TextView>(Resource.Id.txt_header_text);
                SetUpActionBar();
                this.SupportActionBar.Title = string.Empty;
                txt_header_text.Text = Resources.GetString(Resource.String.str_contactus);
                TextView txtPurpose = FindViewById<TextView>(Resource.Id.txtPurpose);
                rltSelectPurpose = FindViewById<RelativeLayout>(Resource.Id.rltSelectPurpose);
                txtSelectPurposeValue = FindViewById<TextView>(Resource.Id.txtSelectPurposeValue);
                TextView txtTitle = FindViewById<TextView>(Resource.Id.txtTitle);
                edtTitle = FindViewById<EditText>(Resource.Id.edtTitle);
                TextView txtDesc = FindViewById<TextView>(Resource.Id.txtDesc);
                edtDescription = FindViewById<EditText>(Resource.Id.edtDescription);
                btnSubmit = FindViewById<Button>(Resource.Id.btnSubmit);
                txtPurpose.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtSelectPurposeValue.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtTitle.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                edtTitle.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtDesc.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                edtDescription.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                btnSubmit.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                txt_header_text.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
            } catch (Exception ex) {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// These subscriptions are paired with the removals in OnPause, so each resume adds exactly
        /// one of each.
        /// </summary>
        protected override void OnResume() {
            try {
                base.OnResume();
                rltSelectPurpose.Click += RltSelectPurpose_Click;
                btnSubmit.Click += BtnSubmit_Click;
            } catch (Exception ex) {
                Utility.LogException(ex);
            }
        }

        protected override void OnPause() {
            try {
                base.OnPause();
                rltSelectPurpose.Click -= RltSelectPurpose_Click;
                btnSubmit.Click -= BtnSubmit_Click;
            } catch (Exception ex) {
                Utility.LogException(ex);
            }
        }

        public override void OnBackPressed() {
            try {
                base.OnBackPressed();
                this.Finish();
                Utils.ExitAnim(this);
            } catch (Exception ex) {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// The toolbar's Home arrow maps to OnBackPressed, which finishes the activity with the
        /// exit animation.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item) {
            try {
                switch (item.ItemId) {
                    case Android.Resource.Id.Home:
                        OnBackPressed();
                        return true;
                    default:
                        return base.OnOptionsItemSelected(item);
                }
            } catch (Exception ex) {
                Utility.LogException(ex);
                return base.OnOptionsItemSelected(item);
            }
        }

        /// <summary>
        /// Builds the purpose choices from string resources in the order the dialog lists them,
        /// then opens the picker.
        /// </summary>
        private void RltSelectPurpose_Click(object sender, EventArgs e) {
            try {
                List<string> _lstselect = new List<string>();
                _lstselect.Add(this.Resources.GetString(Resource.String.str_demo_not_answered));
                _lstselect.Add(this.Resources.GetString(Resource.String.str_technical_not_able_access)); // technicaly not able to access
                _lstselect.Add(this.Resources.GetString(Resource.String.str_demo_helpful));
                _lstselect.Add(this.Resources.GetString(Resource.String.str_other));
                SelectPurposeDialog(_lstselect);
            } catch (Exception ex) {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Checks run in a fixed order, and the first failure shows its toast and returns:
        /// connectivity, then purpose, title and description. Each field message fills the
        /// str_validation_select template with that field's label in lower case.
        /// </summary>
        async void BtnSubmit_Click(object sender, System.EventArgs e) {
            try {
                if (!Utils.IsNetworkAvailable) {
                    Utils.CustomToast(this, Resources.GetString(Resource.String.str_check_connectivity));
                    return;
                } else if (string.IsNullOrEmpty(txtSelectPurposeValue.Text)) {
                    Utils.ToastMessage(this, string.Format(Resources.GetString(Resource.String.str_validation_select), Resources.GetString(Resource.String.str_select_purpose).ToLower()));
                    return;
                } else if (string.IsNullOrEmpty(edtTitle.Text)) {
                    Utils.ToastMessage(this, string.Format(Resources.GetString(Resource.String.str_validation_select), Resources.GetString(Resource.String.str_title_optional).ToLower()));
                    return;
                } else if (string.IsNullOrEmpty(edtDescription.Text)) {
                    Utils.ToastMessage(this, string.Format(Resources.GetString(Resource.String.str_validation_select), Resources.GetString(Resource.String.str_description).ToLower()));
                    return;
                }

                // Text is copied into the request model only after every check has passed.
                ContactUs ct = new ContactUs();
                ct.Purpose = txtSelectPurposeValue.Text.ToString();
                ct.Title = edtTitle.Text.ToString();
                ct.Desc = edtDescription.Text.ToString();

                try {
                    // The service is disposed when the using block ends, whichever branch is
                    // taken.
                    using (UserService objcontactus = new UserService()) {
                        LoadingIndicator.Instance.Show(this, Resources.GetString(Resource.String.str_loading));
                        var response = await objcontactus.ContactUs(ct);
                        // The indicator is dismissed as soon as the call returns, and the inner
                        // catch dismisses it if the call throws.
                        LoadingIndicator.Instance.Dismiss();
                        // A null response shows nothing. A non-success status shows the returned
                        // ErrorMessage and keeps the form open for another try.
                        if (response != null) {
                            if (response.Status == StatusType.Success) {
                                Utils.CustomToast(this, Resources.GetString(Resource.String.str_thank_you_mail));
                                this.OnBackPressed();
                            } else
                                Utils.CustomToast(this, response.ErrorMessage);
                        }
                    }
                } catch (Exception ex) {
                    LoadingIndicator.Instance.Dismiss();
                    Utility.LogException(ex);
                }
            } catch (Exception ex) {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// The list is copied to an array because SetSingleChoiceItems takes one, and -1 opens the
        /// dialog with nothing checked. Tapping an item only records it in purposeitem, and OK
        /// copies it into txtSelectPurposeValue. So pressing OK with nothing tapped keeps the
        /// earlier value.
        /// </summary>
        private void SelectPurposeDialog(List<string> _lstselect) {
            try {
                AlertDialog alertDialog = null;
                AlertDialog.Builder builder = new AlertDialog.Builder(this, Android.Resource.Style.ThemeHoloLightDialog);
                string purposeitem = null;
                string[] items = new string[_lstselect.Count];
                for (int i = 0; i < _lstselect.Count; i++) {
                    items[i] = _lstselect[i];
                }
                builder.SetTitle(this.Resources.GetString(Resource.String.str_select_purpose)).SetSingleChoiceItems(items, -1,
                    (s, args) => { purposeitem = _lstselect[args.Which]; });
                builder.SetPositiveButton(this.Resources.GetString(Resource.String.str_ok), (s, args) => {
                    if (purposeitem != null) {
                        txtSelectPurposeValue.Text = purposeitem;
                    }
                });
                // This lambda reads alertDialog only when Cancel is pressed, which is after Create
                // has assigned it.
                builder.SetNegativeButton(this.Resources.GetString(Resource.String.str_cancel), (s, args) => { alertDialog.Dismiss(); });
                alertDialog = builder.Create();
                // Touching outside dismisses the dialog without changing the purpose.
                alertDialog.SetCanceledOnTouchOutside(true);
                alertDialog.Show();
                // Set after Show, making the window background around the Holo dialog transparent.
                alertDialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
            } catch (Exception ex) {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Colours the toolbar, installs it as the support action bar and enables the back arrow
        /// that OnOptionsItemSelected handles as Home.
        /// </summary>
        private void SetUpActionBar() {
            try {
                toolbar.SetBackgroundColor(Utils.TopNavBackgroundColor);
                toolbar.SetTitleTextColor((int)Utils.TopNavBarForegroundColor);
                SetSupportActionBar(toolbar);
                this.SupportActionBar.SetHomeButtonEnabled(true);
                this.SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_back);
                Utils.EditToolbar(toolbar, this);
            } catch (Exception ex) {
                Utility.LogException(ex);
            }
        }
    }
}
