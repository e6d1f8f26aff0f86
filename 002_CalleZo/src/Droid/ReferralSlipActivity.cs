/*
 * Shows a form for creating or editing a referral and sends it to the server. OnCreate builds the
 * views and, when the intent carries "IsEdit", fills them from a JSON referral. Click handlers are
 * attached in OnResume and removed in OnPause. Member and contact details come back through
 * OnActivityResult, from a member-selection screen or from the device phone book once the contacts
 * permission is granted. BtnSubmit_Click checks the inputs, copies them into the shared referral
 * object, posts it through ReferralService and closes the screen when the server reports success.
 */
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Database;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Toolbar = Android.Support.V7.Widget.Toolbar;

namespace CalleZo.Droid
{
    /// <summary>
    /// Portrait-only activity. Every lifecycle method and handler catches its own exceptions and
    /// logs them, so a failure is never rethrown to the caller.
    /// </summary>
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class ReferralSlipActivity : BaseActivity
    {
        /// <summary>
        /// Chosen member. Submit refuses to send while its Id is null or empty. The Id gets a value
        /// from the member-picker result (request code 1) or, in edit mode, from
        /// referral.MemberUserId.
        /// </summary>
        Member objMemberSelection = new Member();
        /// <summary>
        /// Filled only by a result with request code 2. The phone-book path builds its own local
        /// Contacts object instead.
        /// </summary>
        Contacts objContacSelection = new Contacts();
        Toolbar toolbar;
        Button btnSubmit;
        EditText edtAddress, edtMobile, edtEmailAddress, edtDescription, edtContactNameValue;
        TextView txtInside, txtOutside;
        TextView txtMemberNameValue;
        ImageView imgContacts;

        /// <summary>
        /// Permission set passed to RequestPermissions, both on first request and when the user
        /// denies it.
        /// </summary>
        readonly string[] PermissionsContacts = {
            Manifest.Permission.ReadContacts
        };
        /// <summary>
        /// Request code for the phone-book pick. It must differ from the literal codes 1 and 2 that
        /// OnActivityResult also checks.
        /// </summary>
        int PICK_CONTACT = 1110;
        RelativeLayout rltMemberName;
        /// <summary>
        /// Single referral object that submit fills and posts. In edit mode it is replaced by the
        /// deserialized intent payload, so fields the form does not touch (such as ReferralId) keep
        /// their incoming values.
        /// </summary>
        Referral referral = new Referral();
        /// <summary>
        /// Chooses edit wording for the button and toasts. It also decides whether the form is
        /// pre-filled.
        /// </summary>
        bool IsEdit;
        /// <summary>
        /// Request code for the READ_CONTACTS permission prompt, matched in
        /// OnRequestPermissionsResult.
        /// </summary>
        const int Requestreadcontacts = 0;

        /// <summary>
        /// Builds the form and then chooses between edit and create state. If any step throws, the
        /// exception is logged and the remaining setup is skipped.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.ReferralSlipLayout);
                toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
                var txtTitle = FindViewById<TextView>(Resource.Id.txtTitle);
                // Must run before the next line, because SupportActionBar is only set once
                // SetUpActionBar calls SetSupportActionBar.
                SetUpActionBar();
                SupportActionBar.Title = string.Empty;
                txtTitle.Text = Resources.GetString(Resource.String.Referral_slip);
                var txtMemberName = FindViewById<TextView>(Resource.Id.txtMemberName);
                rltMemberName = FindViewById<RelativeLayout>(Resource.Id.rltMemberName);
                txtMemberNameValue = FindViewById<TextView>(Resource.Id.txtMemberNameValue);
                var txtContactName = FindViewById<TextView>(Resource.Id.txtContactName);
                edtContactNameValue = FindViewById<EditText>(Resource.Id.edtContactNameValue);
                var txtBusinessType = FindViewById<TextView>(Resource.Id.txtBusinessType);
                txtInside = FindViewById<TextView>(Resource.Id.txtInside);
                txtOutside = FindViewById<TextView>(Resource.Id.txtOutside);
                var txtAddress = FindViewById<TextView>(Resource.Id.txtAddress);
                edtAddress = FindViewById<EditText>(Resource.Id.edtAddress);
                var txtMobile = FindViewById<TextView>(Resource.Id.txtMobile);
                edtMobile = FindViewById<EditText>(Resource.Id.edtMobile);
                var txtEmailAddress = FindViewById<TextView>(Resource.Id.txtEmailAddress);
                edtEmailAddress = FindViewById<EditText>(Resource.Id.edtEmailAddress);
                var txtDescription = FindViewById<TextView>(Resource.Id.txtDescription);
                edtDescription = FindViewById<EditText>(Resource.Id.edtDescription);
                btnSubmit = FindViewById<Button>(Resource.Id.btnSubmit);
                imgContacts = FindViewById<ImageView>(Resource.Id.imgContacts);
                txtMemberName.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtMemberNameValue.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtContactName.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                edtContactNameValue.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtBusinessType.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtInside.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtOutside.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtAddress.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                edtAddress.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtMobile.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                edtMobile.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtEmailAddress.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                edtEmailAddress.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtDescription.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                edtDescription.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtMemberName.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtTitle.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                // Placeholder owner text for a new referral. Edit mode overwrites it with the
                // stored member name.
                txtMemberNameValue.Text = Resources.GetString(Resource.String.referral_owner);
                // A missing extra counts as false, so a plain launch opens an empty create form.
                IsEdit = Intent.GetBooleanExtra("IsEdit", false);
                if (IsEdit)
                {
                    // The referral arrives as JSON under "ReferralSlip". All form fields and the
                    // member Id below are copied from it.
                    referral = JsonConvert.DeserializeObject<Referral>(Intent.GetStringExtra("ReferralSlip"));
                    txtMemberNameValue.Text = referral.MemberUserName;
                    edtContactNameValue.Text = referral.ContactName;
                    edtMobile.Text = referral.ContactNo;
                    edtEmailAddress.Text = referral.Email;
                    edtAddress.Text = referral.Address;
                    edtDescription.Text = referral.Description;
                    // Seeding the member Id lets an edit be submitted without choosing the member
                    // again.
                    objMemberSelection.Id = referral.MemberUserId;
                    // Only the stored side gets the selected look. Any value other than Inside
                    // selects Outside.
                    if (referral.BusinessType == ReferenceType.Inside)
                    {
                        txtInside.Selected = true;
                        txtInside.SetBackgroundResource(Resource.Drawable.red_rounded_left_side);
                        txtInside.SetTextColor(Resources.GetColor(Resource.Color.white_color));
                    }
                    else
                    {
                        txtOutside.Selected = true;
                        txtOutside.SetBackgroundResource(Resource.Drawable.red_rounded_left_side);
                        txtOutside.SetTextColor(Resources.GetColor(Resource.Color.white_color));
                    }
                    btnSubmit.Text = Resources.GetString(Resource.String.Update);
                }
                else
                {
                    // A new referral starts with Outside selected. Submit reads these Selected
                    // flags to set BusinessType.
                    txtInside.Selected = false;
                    txtOutside.Selected = true;
                    txtOutside.SetBackgroundResource(Resource.Drawable.red_rounded_left_side);
                    txtInside.SetBackgroundResource(Resource.Drawable.red_rounded_right_side);
                    txtOutside.SetTextColor(Resources.GetColor(Resource.Color.white_color));
                    txtInside.SetTextColor(Resources.GetColor(Resource.Color.black_color));
                }
                btnSubmit.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        /// <summary>
        /// Handlers are added here and removed in OnPause, so each resume starts from a single
        /// subscription per view. Without the removal, every resume would add another handler and
        /// one tap would run submit several times.
        /// </summary>
        protected override void OnResume()
        {
            try
            {
                base.OnResume();
                btnSubmit.Click += BtnSubmit_Click;
                txtInside.Click += txtInside_Click;
                txtOutside.Click += txtOutside_Click;
                rltMemberName.Click += RltMemberName_Click;
                imgContacts.Click += TxtContactNameValue_Click;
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
                btnSubmit.Click -= BtnSubmit_Click;
                txtInside.Click -= txtInside_Click;
                txtOutside.Click -= txtOutside_Click;
                rltMemberName.Click -= RltMemberName_Click;
                imgContacts.Click -= TxtContactNameValue_Click;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Handles three results by request code: 1 is the member picker, 2 is a contact chooser
        /// that returns JSON, and PICK_CONTACT is the system phone book. Cancelled results (not
        /// Result.Ok) change nothing.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);
                if (requestCode == 1 && resultCode == Result.Ok)
                {
                    // The picker returns the member as JSON under "MemberSelection". Replacing
                    // objMemberSelection updates the Id that submit checks.
                    objMemberSelection = JsonConvert.DeserializeObject<Member>(data.GetStringExtra("MemberSelection"));
                    txtMemberNameValue.Text = objMemberSelection.Name;
                }
                if (requestCode == 2 && resultCode == Result.Ok)
                {
                    objContacSelection = JsonConvert.DeserializeObject<Contacts>(data.GetStringExtra("ContactSelection"));
                    edtContactNameValue.Text = objContacSelection.Name;
                    edtMobile.Text = objContacSelection.LocalNumber;
                }
                if (requestCode == PICK_CONTACT && resultCode == Result.Ok)
                {
                    Contacts contact = null;
                    var contactUri = data.Data;
                    // LoadInBackground is called directly, so the contact query runs synchronously
                    // on the calling thread.
                    CursorLoader cursorLoader = new CursorLoader(this, contactUri, null, null, null, null);
                    ICursor objCursor = (ICursor)cursorLoader.LoadInBackground();
                    // An empty cursor leaves the form unchanged.
                    if (objCursor.MoveToFirst())
                    {
                        var contactId = objCursor.GetString(objCursor.GetColumnIndex(ContactsContract.Contacts.InterfaceConsts.Id));
                        // Emails and numbers are looked up by the contact's row Id. Only the first
                        // email is ever used.
                        var emails = ContactsHelper.GetEmails(this, contactId).ToList();
                        var phonenumber = ContactsHelper.GetNumbers(this, contactId).ToList();
                        contact = new Contacts();
                        contact.Name = objCursor.GetString(objCursor.GetColumnIndex(ContactsContract.Contacts.InterfaceConsts.DisplayName));

                        // A contact with no phone numbers fills nothing, not even the name.
                        if (phonenumber.Count > 0)
                        {
                            // With several numbers, the user picks one in a dialog.
                            // OnActivityResult returns before that choice, and the lambdas below
                            // finish the work later using the captured contact and emails.
                            if (phonenumber.Count > 1)
                            {
                                try
                                {
                                    int temporaryselected = -1;
                                    Dialog myDialog = null;
                                    AlertDialog.Builder objAleret = new AlertDialog.Builder(this, Android.Resource.Style.ThemeHoloLightDialog);
                                    string leaveitem = null;
                                    string[] items = new string[phonenumber.Count];
                                    for (int i = 0; i < phonenumber.Count; i++)
                                    {
                                        items[i] = phonenumber[i];
                                    }

                                    objAleret.SetTitle(this.Resources.GetString(Resource.String.select_number));
                                    // No item is preselected (-1). Each tap records the chosen
                                    // number and its index, and a later tap replaces the earlier
                                    // one.
                                    objAleret.SetSingleChoiceItems(items, -1, (s, args) =>
                                    {
                                        leaveitem = phonenumber[args.Which];
                                        temporaryselected = args.Which;
                                    });
                                    objAleret.SetPositiveButton(this.Resources.GetString(Resource.String.OK), (s, args) =>
                                    {
                                        // Pressing OK without choosing a number leaves every field
                                        // unchanged.
                                        if (leaveitem != null)
                                        {
                                            contact.Number = leaveitem;
                                            edtContactNameValue.Text = contact.Name;
                                            // Strips every non-digit character. For example, "+1
                                            // (555) 010-0199" becomes "15550100199", 11 digits,
                                            // which is kept whole.
                                            Regex digitsOnly = new Regex(@"[^\d]");
                                            string digits = digitsOnly.Replace(contact.Number, "");
                                            // Longer results are cut to their last 15 digits. A
                                            // 17-digit string loses its first two digits.
                                            if (digits.Length > 15)
                                            {
                                                digits = digits.Substring(digits.Length - 15, 15);
                                            }
                                            contact.LocalNumber = digits;
                                            contact.Number = digits;
                                            edtMobile.Text = contact.LocalNumber;
                                            if (emails.Count > 0)
                                            {
                                                contact.Email = emails[0];
                                            }
                                            // The email field is always written here, even when
                                            // the contact had no email, so earlier text is
                                            // replaced.
                                            edtEmailAddress.Text = contact.Email;
                                        }
                                    });

                                    myDialog = objAleret.Create();
                                    // Touching outside does not dismiss the dialog, so the user
                                    // must use a list item or the OK button.
                                    myDialog.SetCanceledOnTouchOutside(false);
                                    myDialog.Show();
                                    // The transparent window background is set after Show, once
                                    // the dialog's window exists.
                                    myDialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
                                }
                                catch (Exception ex)
                                {
                                    Utility.LogException(ex);
                                }
                            }
                            else
                            {
                                // A single number is used directly. It goes through the same digit
                                // stripping and 15-digit cut as the dialog path.
                                contact.Number = phonenumber[0];
                                edtContactNameValue.Text = contact.Name;
                                Regex digitsOnly = new Regex(@"[^\d]");
                                string digits = digitsOnly.Replace(contact.Number, "");
                                if (digits.Length > 15)
                                {
                                    digits = digits.Substring(digits.Length - 15, 15);
                                }
                                contact.LocalNumber = digits;
                                contact.Number = digits;
                                edtMobile.Text = contact.LocalNumber;
                                if (emails.Count > 0)
                                {
                                    contact.Email = emails[0];
                                }
                                edtEmailAddress.Text = contact.Email;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        /// <summary>
        /// The toolbar's up arrow is sent to OnBackPressed, so it closes the screen the same way
        /// the back button does. Other items go to the base class.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                int id = item.ItemId;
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
        /// Only request code Requestreadcontacts is handled. If permission is granted, the phone
        /// book opens. If it is denied, the same permission is requested again at once. An empty
        /// grantResults array throws at index 0, and that exception is caught and logged.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)

        {
            try
            {
                base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
                if (requestCode == Requestreadcontacts)
                {
                    if (grantResults[0] == Permission.Granted)
                    {
                        OpenPhoneBook();
                    }
                    else
                    {
                        RequestPermissions(PermissionsContacts, Requestreadcontacts);
                    }
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        /// <summary>
        /// Also reached after a successful submit and from the up arrow. Utils.ExitAnim is called
        /// once the activity has been asked to finish.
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

        /// <summary>
        /// Opens the member selection screen with request code 1. It passes the name currently
        /// shown and the flag "IsThankyouSlipPage" set to true. The result is read in
        /// OnActivityResult.
        /// </summary>
        void RltMemberName_Click(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    Intent intent = new Intent(this, typeof(MemberSelectionActivity));
                    intent.PutExtra("Membername", txtMemberNameValue.Text.ToString());
                    intent.PutExtra("IsThankyouSlipPage", true);
                    StartActivityForResult(intent, 1);
                    Utils.EnterAnim(this);
                }
                catch (Exception ex)
                {
                    Utility.LogException(ex);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Attached to the contacts icon. It starts the permission check that leads to the phone
        /// book.
        /// </summary>
        void TxtContactNameValue_Click(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    PermissionDialog();
                }
                catch (Exception ex)
                {
                    Utility.LogException(ex);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Opens the phone book directly if READ_CONTACTS is already granted. Otherwise it asks for
        /// the permission, and OnRequestPermissionsResult continues the flow.
        /// </summary>
        private void PermissionDialog()
        {
            try
            {
                if (this.CheckSelfPermission(Manifest.Permission.ReadContacts) == Permission.Granted)
                {
                    OpenPhoneBook();
                }
                else
                {
                    RequestPermissions(PermissionsContacts, Requestreadcontacts);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Starts a system contact pick under PICK_CONTACT. The chosen contact's URI comes back in
        /// OnActivityResult as data.Data.
        /// </summary>
        private void OpenPhoneBook()
        {
            try
            {
                var intent = new Intent(Intent.ActionPick, Android.Provider.Contacts.ContentUri);
                intent.SetType(ContactsContract.Contacts.ContentType);
                StartActivityForResult(intent, PICK_CONTACT);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// async void event handler. Its own try/catch blocks are what keep an exception from
        /// leaving the method. Checks run in a fixed order, and the first one that fails shows a
        /// message and returns before anything is sent.
        /// </summary>
        async void BtnSubmit_Click(object sender, EventArgs e)
        {
            try
            {
                if (!Utils.IsNetworkAvailable)
                {
                    Utils.CustomToast(this, Resources.GetString(Resource.String.ReferenceGivenContactRequestFulfilledToast_NetworkError));
                    return;
                }
                if (string.IsNullOrEmpty(objMemberSelection.Id))
                {
                    Utils.ToastMessage(this, string.Format(Resources.GetString(Resource.String.RequiredMessage), Resources.GetString(Resource.String._member).ToLower()));
                    return;
                }
                if (string.IsNullOrEmpty(edtContactNameValue.Text))
                {
                    Utils.ToastMessage(this, string.Format(Resources.GetString(Resource.String.RequiredMessage), Resources.GetString(Resource.String.Contact_name).ToLower()));
                    return;
                }

                // Mobile number is optional. If present, it must have at least 10 characters:
                // "12345" is rejected, while an empty field passes.
                if (!string.IsNullOrEmpty(edtMobile.Text) && edtMobile.Text.Length < 10)
                {
                    Utils.ToastMessage(this, Resources.GetString(Resource.String.MobilenumbervalidateMessage));
                    return;
                }

                // Email is optional too, but any text entered must pass Utils.IsValidEmail.
                if (!string.IsNullOrEmpty(edtEmailAddress.Text) && !Utils.IsValidEmail(edtEmailAddress.Text.ToString()))
                {
                    Utils.ToastMessage(this, Resources.GetString(Resource.String.emailValidation).ToLower());
                    return;
                }

                if (IsEdit)
                {
                    referral.ReferralId = referral.ReferralId;
                }
                // Form values are written into the shared referral object, so in edit mode the
                // properties not set here keep their deserialized values.
                referral.MemberUserId = objMemberSelection.Id;
                referral.ContactName = edtContactNameValue.Text;
                referral.ContactNo = edtMobile.Text;

                // If neither toggle is selected, BusinessType keeps its current value. After
                // OnCreate one toggle is always selected.
                if (txtInside.Selected)
                {
                    referral.BusinessType = ReferenceType.Inside;
                }
                else if (txtOutside.Selected)
                {
                    referral.BusinessType = ReferenceType.Outsite;
                }

                referral.Email = edtEmailAddress.Text;
                referral.Address = edtAddress.Text;
                referral.Description = edtDescription.Text;

                try
                {
                    using (ReferralService objVisitor = new ReferralService())
                    {
                        // The indicator is shown before the await and dismissed right after it
                        // returns. The catch below dismisses it as well, so a thrown call does not
                        // leave it on screen.
                        LoadingIndicator.Instance.Show(this, Resources.GetString(Resource.String.Loading));
                        JResponse objData = await objVisitor.Referral(referral);
                        LoadingIndicator.Instance.Dismiss();
                        // A null response only dismisses the indicator, so the form stays open
                        // with no message.
                        if (objData != null)
                        {
                            if (objData.Status == StatusType.Success)
                            {
                                if (IsEdit)
                                {
                                    Utils.CustomToast(this, Resources.GetString(Resource.String.EditedReferralSlip));
                                }
                                else
                                {
                                    Utils.CustomToast(this, Resources.GetString(Resource.String.SubmitReferralSlip));
                                }
                                // On success, the toast wording depends on IsEdit, and then the
                                // screen is closed through OnBackPressed.
                                this.OnBackPressed();
                            }
                            else
                            {
                                // On a non-success status, the server's error message is shown and
                                // the form stays open for another try.
                                Utils.CustomToast(this, objData.ErrorMessage);
                            }
                        }
                        return;
                    }
                }
                catch (Exception ex)
                {
                    LoadingIndicator.Instance.Dismiss();
                    Utility.LogException(ex);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        /// <summary>
        /// Makes Inside the only selected toggle. Submit maps that flag to ReferenceType.Inside.
        /// </summary>
        private void txtInside_Click(object sender, EventArgs e)
        {
            try
            {
                txtInside.Selected = true;
                txtOutside.Selected = false;
                txtInside.SetBackgroundResource(Resource.Drawable.red_rounded_left_side);
                txtOutside.SetBackgroundResource(Resource.Drawable.red_rounded_right_side);
                txtInside.SetTextColor(Resources.GetColor(Resource.Color.white_color));
                txtOutside.SetTextColor(Resources.GetColor(Resource.Color.black_color));
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Mirror of txtInside_Click for the Outside side. Submit maps it to ReferenceType.Outsite.
        /// </summary>
        private void txtOutside_Click(object sender, EventArgs e)
        {
            try
            {
                txtInside.Selected = false;
                txtOutside.Selected = true;
                txtOutside.SetBackgroundResource(Resource.Drawable.red_rounded_left_side);
                txtOutside.SetTextColor(Resources.GetColor(Resource.Color.white_color));
                txtInside.SetBackgroundResource(Resource.Drawable.red_rounded_right_side);
                txtInside.SetTextColor(Resources.GetColor(Resource.Color.black_color));
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        /// <summary>
        /// Styles the toolbar and makes it the support action bar, with an up arrow that
        /// OnOptionsItemSelected handles as Home. OnCreate depends on it running before
        /// SupportActionBar is used.
        /// </summary>
        void SetUpActionBar()
        {
            try
            {
                toolbar.SetBackgroundColor(Utils.TopNavBackgroundColor);
                toolbar.SetTitleTextColor(Utils.TopNavBarForegroundColor);
                SetSupportActionBar(toolbar);
                SupportActionBar.SetHomeButtonEnabled(true);
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.chevron_left);
                Utils.EditToolbar(toolbar, this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }

        }
    }
}
