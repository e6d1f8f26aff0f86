/*
 * Runs the Android screen for inviting a visitor, or for editing one passed in as JSON when the
 * IsEdit extra is true. OnCreate binds the form and fills it from the local SQL tables, calling
 * the chapter or category service when those tables are empty. OnResume and OnPause attach and
 * detach the click handlers that open the member picker (request 3), the profession picker
 * (request 100), the device contacts (request 1000) and a chapter dialog. OnActivityResult writes
 * picker results into the fields and into CategoryId, _chapterId and objMemberSelection, which
 * BtnSubmit_Click validates and sends to the visitor service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Database;
using Newtonsoft.Json;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V7.Widget;
using Android.Provider;
using Android.Graphics;
using Android.Support.V4.App;
using Toolbar = Android.Support.V7.Widget.Toolbar;

namespace CalleZo.Droid
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class InvitingVisitorActivity : BaseActivity
    {
        Toolbar toolbar;
        /// <summary>
        /// Categories shown by the profession picker; IsSelected on an entry is how the picker is
        /// told which row is current.
        /// </summary>
        private List<Category> _lstCategory = new List<Category>();
        /// <summary>
        /// Record sent on submit; in edit mode it is replaced by the deserialized visitor, so
        /// fields the form does not touch keep their incoming values.
        /// </summary>
        Visitor visitor = new Visitor();
        Button btnSubmit;
        TextView txtProfessionValue, txtMemberNameValue, txtChapterValue;
        EditText edtFirstName, edtLastName, edtSpeciality, edtCompanyName, edtContactNumber, edtEmailAddress;
        /// <summary>
        /// CategoryId 0 means no profession has been chosen, and submit refuses it; _chapterId
        /// starts as the user's chapter and changes only through edit mode or the chapter dialog.
        /// </summary>
        int CategoryId = 0;int _chapterId = 0;
        ImageView imgContacts;
        bool IsEdit = false;
        RelativeLayout rltMemberName;
        /// <summary>
        /// Row to pre-check in the profession dialog; -1 tells SetSingleChoiceItems to check no
        /// row, and the value is kept between openings.
        /// </summary>
        int Itemselected = -1;
        /// <summary>
        /// Itemchapterselected is the row checked when the chapter dialog opens, an index into
        /// _lstChapter as sorted by name, or -1 when the current chapter is not in the list.
        /// </summary>
        private List<Chapter> _lstChapter;int Itemchapterselected = -1;
        /// <summary>
        /// Member recorded as the inviter; it starts as the signed-in user and is replaced by the
        /// edited visitor's inviter or by the member picker's result.
        /// </summary>
        Member objMemberSelection = new Member();
        /// <summary>
        /// Holds the same value as the literal 0 passed to RequestPermissions and matched in
        /// OnRequestPermissionsResult.
        /// </summary>
        private const int Requestreadcontacts = 0;
        /// <summary>
        /// Declared async void, so Android gets control back at the first await that does not
        /// finish at once; OnResume can then attach click handlers before the chapter and edit-mode
        /// setup below has run.
        /// </summary>
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.invitingvisitor_screen);
                toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
                TextView textTitle = FindViewById<TextView>(Resource.Id.txtTitle);
                // The toolbar must be installed as the support action bar before the next line
                // sets SupportActionBar.Title.
                SetUpActionBar();
                SupportActionBar.Title = string.Empty;
                textTitle.Text = Resources.GetString(Resource.String.invitevisitor);
                TextView textFirstName = FindViewById<TextView>(Resource.Id.txtFirstName);edtFirstName = FindViewById<EditText>(Resource.Id.edtFirstName);
                TextView textLastName = FindViewById<TextView>(Resource.Id.txtLastName);edtLastName = FindViewById<EditText>(Resource.Id.edtLastName);
                TextView textProfession = FindViewById<TextView>(Resource.Id.txtProfession);txtProfessionValue = FindViewById<TextView>(Resource.Id.txtProfessionValue);
                TextView textSpeciality = FindViewById<TextView>(Resource.Id.txtSpeciality);edtSpeciality = FindViewById<EditText>(Resource.Id.edtSpeciality);
                TextView textCompanyName = FindViewById<TextView>(Resource.Id.txtCompanyName);edtCompanyName = FindViewById<EditText>(Resource.Id.edtCompanyName);
                TextView textContactNumber = FindViewById<TextView>(Resource.Id.txtContactNumber);edtContactNumber = FindViewById<EditText>(Resource.Id.edtContactNumber);
                TextView textEmailAddress = FindViewById<TextView>(Resource.Id.txtEmailAddress);edtEmailAddress = FindViewById<EditText>(Resource.Id.edtEmailAddress);
                btnSubmit = FindViewById<Button>(Resource.Id.btnSubmit);
                imgContacts = FindViewById<ImageView>(Resource.Id.imgContacts);
                TextView memberName = FindViewById<TextView>(Resource.Id.txtMemberName);
                rltMemberName = FindViewById<RelativeLayout>(Resource.Id.rltMemberName);
                txtMemberNameValue = FindViewById<TextView>(Resource.Id.txtMemberNameValue);
                txtChapterValue = FindViewById<TextView>(Resource.Id.txtChapterValue);
                TextView textChapter = FindViewById<TextView>(Resource.Id.txtChapter);
                textFirstName.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                edtFirstName.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                textLastName.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                edtLastName.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                textProfession.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtProfessionValue.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                textSpeciality.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                edtSpeciality.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                textCompanyName.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                edtCompanyName.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                textContactNumber.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                edtContactNumber.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                textEmailAddress.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                edtEmailAddress.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                btnSubmit.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                textTitle.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                memberName.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtMemberNameValue.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtChapterValue.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                textChapter.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                // Placeholder text, overwritten a few lines below by the current user's name or,
                // in edit mode, by the visitor's inviter.
                txtMemberNameValue.Text = Resources.GetString(Resource.String.str_select_member);
                // Only VHL users can pick a different inviting member; for other roles the row is
                // hidden and the inviter stays the signed-in user.
                if (Settings.User.UserRole.Equals(UserRole.VHL))
                {
                    memberName.Visibility = ViewStates.Visible;
                    rltMemberName.Visibility = ViewStates.Visible;
                }
                else
                {
                    memberName.Visibility = ViewStates.Gone;
                    rltMemberName.Visibility = ViewStates.Gone;
                }
                objMemberSelection.Id = Settings.User.Id;
                objMemberSelection.Name = Settings.User.Name;
                txtMemberNameValue.Text = objMemberSelection.Name;
                // Chapters are sorted by name so dialog row indexes match this list; the service
                // is called only when the local table is empty, and LoadChapterApi re-sorts what
                // it reloads.
                _lstChapter = SQLClient<Chapter>.Instance.GetAll();
                _lstChapter = (_lstChapter.OrderBy(x => x.Name)).ToList();
                if (_lstChapter.Count == 0)
                {
                    await LoadChapterApi();
                }
                _chapterId = Settings.User.ChapterId;
                txtChapterValue.Text = Settings.CurrentChapter.Name;
                // FindIndex gives -1 when the user's chapter is not in the list, which opens the
                // chapter dialog with no row checked.
                int index = _lstChapter.FindIndex(x => x.ChapterId.Equals(Settings.User.ChapterId));
                Itemchapterselected = index;
                _lstCategory = SQLClient<Category>.Instance.GetAll();
                IsEdit = Intent.GetBooleanExtra("IsEdit", false);
                if (IsEdit)
                {
                    // Edit mode fills every field from the visitor JSON sent by the caller, then
                    // resolves its category and chapter against the local tables.
                    visitor = JsonConvert.DeserializeObject<Visitor>(Intent.GetStringExtra("Visitor"));
                    edtFirstName.Text = visitor.FirstName;edtLastName.Text = visitor.LastName;
                    CategoryId = visitor.CategoryId;
                    // A fresh copy of the visitor's category from the database replaces the
                    // matching list entry and is flagged IsSelected, so the profession picker
                    // opens with it checked.
                    List<Category> _categorItem = (from x in SQLClient<Category>.Instance.GetAll() where x.CategoryId.Equals(visitor.CategoryId) select x).ToList();
                    var objprofessional = _lstCategory.Where(x => x.CategoryId == CategoryId).FirstOrDefault();
                    int indexss = _lstCategory.FindIndex(x => x.CategoryId.Equals(visitor.CategoryId));
                    if (indexss != -1)
                    {
                        _lstCategory[indexss] = _categorItem[0];
                        _lstCategory[indexss].IsSelected = true;
                    }
                    txtProfessionValue.Text = _categorItem[0].Name;
                    edtSpeciality.Text = visitor.Speciality;
                    edtCompanyName.Text = visitor.CompanyName;edtContactNumber.Text = visitor.ContactNo;edtEmailAddress.Text = visitor.Email;
                    // In edit mode the inviter comes from the stored visitor, not from the
                    // signed-in user set above.
                    objMemberSelection.Id = visitor.InvitedById;
                    objMemberSelection.Name = visitor.InvitedByName;
                    txtMemberNameValue.Text = visitor.InvitedByName;
                    btnSubmit.Text = Resources.GetString(Resource.String.update);
                    List<Chapter> lChapter = (from x in SQLClient<Chapter>.Instance.GetAll()
                                                where x.ChapterId.Equals(visitor.ChapterId)
                                                select x).ToList();
                    // When the visitor's chapter is not in the local table, the chapter label,
                    // _chapterId and checked row keep the signed-in user's values from above.
                    if (lChapter.Count > 0)
                    {
                        txtChapterValue.Text = lChapter[0].Name;
                        _chapterId = lChapter[0].ChapterId;
                        var objchapter = _lstChapter.FindIndex(x => x.ChapterId.Equals(visitor.ChapterId));
                        Itemchapterselected = objchapter;
                    }
                }
                // LoadAPI is started without being awaited, so OnCreate ends while categories are
                // still being fetched; _lstCategory is filled only when that call succeeds.
                var objCategory = SQLClient<Category>.Instance.GetAll().ToList();
                if (objCategory.Count <= 0)
                {
                    LoadAPI();
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, nameof(InvitingVisitorActivity), nameof(OnCreate));
            }
        }
        /// <summary>
        /// Handlers are attached here and detached in OnPause so each resume adds exactly one
        /// subscription; attaching them in OnCreate as well would fire each click twice.
        /// </summary>
        protected override void OnResume()
        {
            try
            {
                base.OnResume();
                btnSubmit.Click += BtnSubmit_Click;
                txtProfessionValue.Click += TxtProfessionValue_Click;
                imgContacts.Click += ImgContacts_Click;
                rltMemberName.Click += RltMemberName_Click;
                txtChapterValue.Click += TxtChapterValue_Click;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, nameof(InvitingVisitorActivity), nameof(OnResume));
            }
        }
        protected override void OnPause()
        {
            try
            {
                base.OnPause();
                btnSubmit.Click -= BtnSubmit_Click;
                txtProfessionValue.Click -= TxtProfessionValue_Click;
                imgContacts.Click -= ImgContacts_Click;
                rltMemberName.Click -= RltMemberName_Click;
                txtChapterValue.Click -= TxtChapterValue_Click;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, nameof(InvitingVisitorActivity), nameof(OnPause));
            }
        }
        /// <summary>
        /// Only request code 0, the contacts permission asked for by PermissionDialog, is handled;
        /// on a grant the contact picker opens.
        /// </summary>
        public override async void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            try
            {
                switch (requestCode)
                {
                    case 0:
                        if (grantResults[0] == (int)Permission.Granted)
                        {
                            OpenPhoneBook();
                        }
                        else
                        {
                            // A denial asks again with the same code, so the answer comes back to
                            // this method.
                            RequestPermissions(PermissionsContacts, 0);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, nameof(InvitingVisitorActivity), nameof(OnRequestPermissionsResult));
            }
        }
        /// <summary>
        /// Each request code maps to one picker: 1 and 3 return JSON extras for a contact and a
        /// member, 100 returns the chosen category, and PICK_CONTACT (1000) returns a contacts URI
        /// read below.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);
                if (requestCode == 1 && resultCode == Result.Ok)
                {
                    var objcontact = JsonConvert.DeserializeObject<Contacts>(data.GetStringExtra("ContactSelection"));
                    edtFirstName.Text = objcontact.Name;
                    edtCompanyName.Text = objcontact.Company;
                    edtContactNumber.Text = objcontact.LocalNumber;
                    edtEmailAddress.Text = objcontact.Email;

                }
                if (requestCode == 3 && resultCode == Result.Ok)
                {
                    objMemberSelection = JsonConvert.DeserializeObject<Member>(data.GetStringExtra("MemberSelection"));
                    txtMemberNameValue.Text = objMemberSelection.Name;

                }
                if (requestCode == 100 && resultCode == Result.Ok)
                {
                    var objpreffesional = JsonConvert.DeserializeObject<Category>(data.GetStringExtra("ObjPreffesional"));
                    CategoryId = objpreffesional.CategoryId;
                    txtProfessionValue.Text = objpreffesional.Name;
                    // Select is lazy, so ToList is what actually runs the lambda and clears
                    // IsSelected on every category before the new choice is stored.
                    _lstCategory.Select(x => { x.IsSelected = false;
                        return x;
                    }).ToList();

                    var objprefesional = _lstCategory.Where(x => x.CategoryId == CategoryId).FirstOrDefault();
                    int indexss = _lstCategory.FindIndex(x => x.CategoryId.Equals(CategoryId));
                    if (indexss != -1)
                    {
                        // The returned category object replaces the list entry with the same id,
                        // so whatever flags it carries are sent back to the picker next time it
                        // opens.
                        _lstCategory[indexss] = objpreffesional;
                    }

                }
                if (requestCode == PICK_CONTACT && resultCode == Result.Ok)
                {
                    try
                    {
                        Contacts contact = null;
                        Android.Net.Uri contactData = data.Data;

                        var curLoader = new CursorLoader(this, contactData, null, null, null, null);
                        // LoadInBackground is called directly, so the contact query runs on the
                        // calling thread and the cursor is used at once.
                        var cursor = (ICursor)curLoader.LoadInBackground();

                        if (cursor.MoveToFirst())
                        {
                            // The contact id is used to look up emails, phone numbers and company
                            // separately through ContactsHelper.
                            string contactId = cursor.GetString(cursor.GetColumnIndex(ContactsContract.Contacts.InterfaceConsts.Id));
                            var listEmail = ContactsHelper.GetEmails(this, contactId).ToList();
                            var phonenumber = ContactsHelper.GetNumbers(this, contactId).ToList();
                            var CompanyName = ContactsHelper.getCompanyName(this, contactId);

                            contact = new Contacts();
                            contact.Name = cursor.GetString(cursor.GetColumnIndex(ContactsContract.Contacts.InterfaceConsts.DisplayName));
                            contact.Company = CompanyName;
                            // A contact with no phone number leaves the form unchanged, even when
                            // it has a name or an email.
                            if (phonenumber.Count > 0)
                            {
                                // With more than one number the user chooses in a dialog; with
                                // exactly one it is used straight away in the else branch.
                                if (phonenumber.Count > 1)
                                {
                                    #region Select Phone Number
                                    try
                                    {
                                        var temporaryselected = -1;
                                        AlertDialog alertDialog = null;
                                        AlertDialog.Builder alert = new AlertDialog.Builder(this, Android.Resource.Style.ThemeHoloLightDialog);
                                        string leaveitem = null;
                                        var PhoneNumber = new string[phonenumber.Count];
                                        for (int i = 0; i < phonenumber.Count; i++)
                                        {
                                            PhoneNumber[i] = phonenumber[i];
                                        }
                                        // The dialog opens with no row checked (-1); tapping a row
                                        // only records the choice, and nothing reaches the form
                                        // until Done.
                                        alert.SetTitle(this.Resources.GetString(Resource.String.str_select_number)).SetSingleChoiceItems(PhoneNumber, -1,
                                        (s, args) =>
                                        {
                                            leaveitem = phonenumber[args.Which];
                                            temporaryselected = args.Which;

                                        });

                                        alert.SetPositiveButton(this.Resources.GetString(Resource.String.Done), (s, args) =>
                                        {
                                            // Done without tapping a number leaves every field as
                                            // it was.
                                            if (leaveitem != null)
                                            {
                                                contact.Number = leaveitem;

                                                edtFirstName.Text = contact.Name;
                                                edtCompanyName.Text = contact.Company;
                                                // Non-digits are stripped and only the last 10
                                                // digits kept, e.g. "+1 (555) 123-4567" becomes
                                                // "15551234567" (11 digits) and then "5551234567";
                                                // shorter numbers stay as they are.
                                                Regex rgx = new Regex("[^\\d]");
                                                string text = rgx.Replace(contact.Number, "");
                                                if (text.Length > 10)
                                                {
                                                    text = text.Substring(text.Length - 10, 10);
                                                }
                                                contact.LocalNumber = text;
                                                contact.Number = text;
                                                edtContactNumber.Text = contact.LocalNumber;
                                                // Only the first email of the contact is used; with
                                                // none, the email field is set to the contact's null
                                                // Email.
                                                if (listEmail.Count > 0)
                                                {
                                                    contact.Email = listEmail[0];
                                                }
                                                edtEmailAddress.Text = contact.Email;

                                            }
                                        });
                                        alertDialog = alert.Create();
                                        // Touching outside does not close this dialog, and it has
                                        // no cancel button, so it closes only through Done or the
                                        // back key.
                                        alertDialog.SetCanceledOnTouchOutside(false);
                                        alertDialog.Show();
                                        alertDialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
                                    }
                                    catch (Exception ex)
                                    {
                                        Utility.LogException(ex, nameof(InvitingVisitorActivity), nameof(OnActivityResult));
                                    }
                                    #endregion
                                }
                                else
                                {
                                    // Same cleanup as the dialog path: digits only, at most the
                                    // last 10, then the first email.
                                    contact.Number = phonenumber[0];

                                    edtFirstName.Text = contact.Name;
                                    edtCompanyName.Text = contact.Company;
                                    Regex rgx = new Regex("[^\\d]");
                                    string text = rgx.Replace(contact.Number, "");
                                    if (text.Length > 10)
                                    {
                                        text = text.Substring(text.Length - 10, 10);
                                    }
                                    contact.LocalNumber = text;
                                    contact.Number = text;
                                    edtContactNumber.Text = contact.LocalNumber;
                                    if (listEmail.Count > 0)
                                    {
                                        contact.Email = listEmail[0];
                                    }
                                    edtEmailAddress.Text = contact.Email;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Utility.LogException(ex, nameof(InvitingVisitorActivity), nameof(OnActivityResult));
                    }
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, nameof(InvitingVisitorActivity), nameof(OnActivityResult));
            }
        }
        /// <summary>
        /// Does nothing when offline; on success it re-reads the chapters from the local table
        /// instead of using the response.
        /// </summary>
        private async Task LoadChapterApi()
        {
            try
            {
                if (!Utils.IsNetworkAvailable)
                {
                    return;
                }
                LoadingIndicator.Instance.Show(this);
                using (var objChapterService = new ChapterService())
                {
                    var response = await objChapterService.GetChapter();
                    // The indicator is dismissed right after the call so a failure toast is not
                    // hidden behind it.
                    LoadingIndicator.Instance.Dismiss();
                    if (response != null)
                    {
                        if (response.Status != StatusType.Success)
                        {
                            Utils.CustomToast(this, response.ErrorMessage);
                            return;
                        }
                        // The list is sorted again so chapter dialog row indexes stay in name
                        // order.
                        _lstChapter = SQLClient<Chapter>.Instance.GetAll();
                        _lstChapter = (_lstChapter.OrderBy(x => x.Name)).ToList();
                    }
                   
                }
            }
            catch (Exception ex)
            {

                Utility.LogException(ex, nameof(InvitingVisitorActivity), nameof(LoadChapterApi));
            }
        }
        #region Member
        /// <summary>
        /// The current inviter's name goes to the member picker, and its result returns under
        /// request code 3 to OnActivityResult.
        /// </summary>
        private void RltMemberName_Click(object sender, EventArgs e)
        {
            try
            {
                var intent = new Intent(this, typeof(MemberSelectionActivity));
                intent.PutExtra("Membername", txtMemberNameValue.Text.ToString());
                StartActivityForResult(intent, 3);
                Utils.EnterAnim(this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, nameof(InvitingVisitorActivity), nameof(RltMemberName_Click));
            }
        }
        #endregion
        #region Refrral
        private void ImgContacts_Click(object sender, EventArgs e)
        {
            try
            {
                // The contact picker opens at once when the permission is already held; otherwise
                // it opens from OnRequestPermissionsResult after a grant.
                PermissionDialog();
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, nameof(InvitingVisitorActivity), nameof(ImgContacts_Click));
            }
        }
        readonly string[] PermissionsContacts =
{
            Android.Manifest.Permission.ReadContacts
        };
        private void PermissionDialog()
        {
            try
            {
                if ((int)CheckSelfPermission(Android.Manifest.Permission.ReadContacts) == (int)Permission.Granted)
                {
                    OpenPhoneBook();
                }
                else
                {
                    RequestPermissions(PermissionsContacts, 0);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, nameof(InvitingVisitorActivity), nameof(PermissionDialog));
            }
        }
        /// <summary>
        /// Request code for the system contact picker; OnActivityResult reads its result as a
        /// contacts URI, unlike code 1, which carries JSON.
        /// </summary>
        private int PICK_CONTACT = 1000;
        private void OpenPhoneBook()
        {
            try
            {
                // ActionPick on the contacts URI with the contacts MIME type returns a single
                // chosen contact's URI in data.Data.
                var intent = new Intent(Intent.ActionPick, Android.Provider.Contacts.ContentUri);
                intent.SetType(ContactsContract.Contacts.ContentType);
                StartActivityForResult(intent, PICK_CONTACT);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, nameof(InvitingVisitorActivity), nameof(OpenPhoneBook));
            }
        }
        #endregion
        #region Toolbar
        /// <summary>
        /// The toolbar's up arrow (Android.Resource.Id.Home) takes the same path as the back key,
        /// so both finish with the exit animation.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                var id = item.ItemId;
                if (id == Android.Resource.Id.Home)
                {
                    OnBackPressed();
                    return true;
                }
                return base.OnOptionsItemSelected(item);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, nameof(InvitingVisitorActivity), nameof(OnOptionsItemSelected));
                return base.OnOptionsItemSelected(item);
            }
         }
        public override void OnBackPressed()
        {
            try
            {
                // Finish after base.OnBackPressed keeps the exit animation call next to the close;
                // ExitAnim must follow the finish so it plays as this screen leaves.
                base.OnBackPressed();
                this.Finish();
                Utils.ExitAnim(this);
            }
            catch (Exception ex)
            {

                Utility.LogException(ex, nameof(InvitingVisitorActivity), nameof(OnBackPressed));
            }
        }
        #endregion
        #region preffesional
        private void TxtProfessionValue_Click(object sender, EventArgs e)
        {
            try
            {
                var intent = new Intent(this, typeof(ProffesionalActivity));
                // The picker gets the whole category list sorted by name as JSON, including the
                // IsSelected flags set in OnCreate and OnActivityResult; its choice comes back
                // under request code 100.
                intent.PutExtra("Proffesional", JsonConvert.SerializeObject((from x in _lstCategory orderby x.Name select x).ToList()));
                StartActivityForResult(intent, 100);
                Utils.EnterAnim(this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, nameof(InvitingVisitorActivity), nameof(TxtProfessionValue_Click));
            }
        }
        #endregion
        #region Chapter
        private void TxtChapterValue_Click(object sender, EventArgs e)
        {
            try
            {
                ChapterDialog();
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, nameof(InvitingVisitorActivity), nameof(TxtChapterValue_Click));
            }
        }
        /// <summary>
        /// Builds a single-choice dialog over _lstChapter; in edit mode the checked row is
        /// recomputed from _chapterId each time, e.g. chapters [A, B, C] with _chapterId of B check
        /// row 1.
        /// </summary>
        private void ChapterDialog()
        {
            try
            {
                var temporaryselected = -1;
                AlertDialog alertDialog = null;
                AlertDialog.Builder alert = new AlertDialog.Builder(this, Android.Resource.Style.ThemeHoloLightDialog);
                Chapter leaveitem = null;
                string[] items1 = new string[_lstChapter.Count];
                for (int i = 0; i < _lstChapter.Count; i++)
                {
                    items1[i] = _lstChapter[i].Name;
                    if (IsEdit)
                    {
                        if (_lstChapter[i].ChapterId.Equals(_chapterId))
                        {
                            Itemchapterselected = i;
                        }
                    }
                }
                alert.SetTitle(this.Resources.GetString(Resource.String.chapter)).SetSingleChoiceItems(items1, Itemchapterselected,
                (s, args) =>
                {
                    // A tap only records the chapter and its row; nothing changes until Done.
                    leaveitem = _lstChapter[args.Which];

                    temporaryselected = args.Which;

                });

                alert.SetPositiveButton(this.Resources.GetString(Resource.String.Done), (s, args) =>
                {
                    // Done without a tap keeps the previous chapter; otherwise _chapterId, the
                    // label and the row to check next time are all updated together.
                    if (leaveitem != null)
                    {
                        _chapterId = leaveitem.ChapterId;
                        txtChapterValue.Text = leaveitem.Name;
                        Itemchapterselected = temporaryselected;
                    }
                });
                alert.SetNegativeButton(this.Resources.GetString(Resource.String.cancel), (s, args) =>
                {
                    alertDialog.Dismiss();
                });

                alertDialog = alert.Create();
                alertDialog.SetCanceledOnTouchOutside(true);
                alertDialog.Show();
                alertDialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, nameof(InvitingVisitorActivity), nameof(ChapterDialog));
            }
        }
        #endregion
        #region Visitor
        /// <summary>
        /// Checks run in order and stop at the first failure: network, first name, profession,
        /// speciality, then at least one of phone or email, then the format of whichever is
        /// present.
        /// </summary>
        private async void BtnSubmit_Click(object sender, EventArgs e)
        {
            try
            {
                if (!Utils.IsNetworkAvailable)
                {
                    Utils.CustomToast(this, Resources.GetString(Resource.String.network_error));
                    return;
                }
                if (string.IsNullOrEmpty(edtFirstName.Text))
                {
                    Utils.ToastMessage(this, string.Format(Resources.GetString(Resource.String.required), Resources.GetString(Resource.String.first_name).ToLower()));
                    return;
                }
                if (CategoryId == 0)
                {
                    Utils.ToastMessage(this, string.Format(Resources.GetString(Resource.String.required), Resources.GetString(Resource.String.profession).ToLower()));
                    return;
                }
                else if (string.IsNullOrEmpty(edtSpeciality.Text))
                {
                    Utils.ToastMessage(this, string.Format(Resources.GetString(Resource.String.required), Resources.GetString(Resource.String.speciality).ToLower()));
                    return;
                }
                else if (string.IsNullOrEmpty(edtContactNumber.Text) && string.IsNullOrEmpty(edtEmailAddress.Text))
                {
                    Utils.ToastMessage(this, Resources.GetString(Resource.String.enterperorvistor).ToLower());
                    return;
                }
                else if (!(string.IsNullOrEmpty(edtContactNumber.Text)) || !(string.IsNullOrEmpty(edtEmailAddress.Text)))
                {
                    if (!string.IsNullOrEmpty(edtContactNumber.Text))
                    {
                        // The length counts characters, so a number must be exactly 10 characters
                        // long, as the contact cleanup above produces.
                        if (!edtContactNumber.Text.Length.Equals(10))
                        {
                            Utils.ToastMessage(this, Resources.GetString(Resource.String.validphonenumber));
                            return;
                        }
                    }
                    if (!string.IsNullOrEmpty(edtEmailAddress.Text))
                    {
                        if (!Utils.IsValidEmail(edtEmailAddress.Text.ToString()))
                        {
                            Utils.ToastMessage(this, Resources.GetString(Resource.String.email).ToLower());
                            return;
                        }
                    }

                }
                // Chapter, inviter and category come from the selection state, not from the text
                // shown in the labels.
                visitor.ChapterId = _chapterId;
                visitor.FirstName = edtFirstName.Text;visitor.LastName = edtLastName.Text;
                visitor.CategoryId = CategoryId;
                visitor.Speciality = edtSpeciality.Text;visitor.CompanyName = edtCompanyName.Text;visitor.ContactNo = edtContactNumber.Text;visitor.Email = edtEmailAddress.Text;
                // MeetingId is always sent as null, in both create and edit mode.
                visitor.MeetingId = null;
                visitor.InvitedById = objMemberSelection.Id;
                try
                {
                    using (var objVisitor = new VisitorService())
                    {
                        LoadingIndicator.Instance.Show(this, Resources.GetString(Resource.String.savemessage));
                        var response = await objVisitor.Visitor(visitor);
                        LoadingIndicator.Instance.Dismiss();
                        if (response != null)
                        {
                            // On success the screen closes through OnBackPressed after the toast;
                            // on a failure status the form stays open with the server's message.
                            if (response.Status.Equals(StatusType.Success))
                            {
                                if (IsEdit)
                                {
                                    Utils.CustomToast(this, Resources.GetString(Resource.String.updatesucessfully));
                                    
                                }
                                else
                                {
                                    Utils.CustomToast(this, Resources.GetString(Resource.String.savesucessfully));
                                }
                                OnBackPressed();
                            }
                            else
                            {
                                Utils.CustomToast(this, response.ErrorMessage);
                            }
                           
                        }
                    }
                }
                catch (Exception EX)
                {
                    // The inner catch dismisses the loading indicator, which would otherwise stay
                    // up after a failed send.
                    LoadingIndicator.Instance.Dismiss();
                    Utility.LogException(EX, nameof(InvitingVisitorActivity), nameof(BtnSubmit_Click));
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, nameof(InvitingVisitorActivity), nameof(BtnSubmit_Click));
            }
        }
        #endregion
        #region CategoryTypedialog
        /// <summary>
        /// Single-choice profession dialog over the given categories; in edit mode the row matching
        /// CategoryId is checked, and Done sets CategoryId and the label only when a row was
        /// tapped.
        /// </summary>
        private void CategoryTypeDialog(List<Category> CategoryItems)
        {
            try
            {
                AlertDialog alertDialog = null;
                AlertDialog.Builder alert = new AlertDialog.Builder(this, Android.Resource.Style.ThemeHoloLightDialog);
                Category leaveitem = null;
                string[] items1 = new string[CategoryItems.Count];
                for (int i = 0; i < CategoryItems.Count; i++)
                {
                    items1[i] = CategoryItems[i].Name;
                    if (IsEdit)
                    {
                        if (CategoryItems[i].CategoryId.Equals(CategoryId))
                        {
                            Itemselected = i;
                        }
                    }
                }
                alert.SetTitle(this.Resources.GetString(Resource.String.profession)).SetSingleChoiceItems(items1, Itemselected,
                (s, args) =>
                {
                    leaveitem = CategoryItems[args.Which];
                });

                alert.SetPositiveButton(this.Resources.GetString(Resource.String.Done), (s, args) =>
                {
                    if (leaveitem != null)
                    {
                        CategoryId = leaveitem.CategoryId;
                        txtProfessionValue.Text = leaveitem.Name;
                    }
                });
                alert.SetNegativeButton(this.Resources.GetString(Resource.String.cancel), (s, args) =>
                {
                    alertDialog.Dismiss();
                });

                alertDialog = alert.Create();
                alertDialog.SetCanceledOnTouchOutside(true);
                alertDialog.Show();
                alertDialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, nameof(InvitingVisitorActivity), nameof(CategoryTypeDialog));
            }
        }
        #endregion
        #region API
        /// <summary>
        /// Declared async void, so callers cannot await it; on success _lstCategory is reloaded
        /// from the local table, on a failure status the server's message is shown.
        /// </summary>
        private async void LoadAPI()
        {
            try
            {
                using (var objChategory = new CategoryService())
                {
                    var _objResult = await objChategory.GetCategory();
                    if (_objResult != null)
                    {
                        if (_objResult.Status == StatusType.Success)
                        {
                            _lstCategory = SQLClient<Category>.Instance.GetAll();
                        }
                        else
                        {
                            Utils.CustomToast(this, _objResult.ErrorMessage);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, nameof(InvitingVisitorActivity), nameof(LoadAPI));
            }
        }
        #endregion
        /// <summary>
        /// Colors the toolbar, installs it as the support action bar and shows the back arrow as
        /// the up button, whose clicks reach OnOptionsItemSelected as Android.Resource.Id.Home.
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
                SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.back_arrow);
                Utils.EditToolbar(toolbar, this);
            }
            catch (Exception ex)
            {

                Utility.LogException(ex, nameof(InvitingVisitorActivity), nameof(SetUpActionBar));
            }
        }
    }
}
