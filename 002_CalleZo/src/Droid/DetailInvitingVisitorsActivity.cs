/*
 * Shows the details of one visitor, fetched from the server by the id the launching intent passes
 * in. OnCreate binds the views, applies fonts, hides the Edit and Delete buttons, reads VisitorId
 * and starts LoadApi. OnResume attaches the button handlers (OnPause removes them) and calls
 * LoadApi again, so the screen refreshes each time it comes back to the foreground, for example
 * after the edit screen. LoadApi makes sure the local chapter table has data, then fills the rows
 * from the first visitor returned and hides rows whose values are empty. The objVisitor field
 * links LoadApi to BtnEdit_Click, which hands the loaded visitor to the edit screen as JSON.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using System;
using System.Linq;

namespace CalleZo.Droid
{
    /// <summary>
    /// Portrait-only screen that uses the app theme; the layout itself is set in OnCreate.
    /// </summary>
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class DetailInvitingVisitorsActivity : BaseActivity
    {
        #region Variable
        Android.Support.V7.Widget.Toolbar toolbar;
        Button btnDelete;
        Button btnEdit;
        /// <summary>
        /// Only TextViews whose text or visibility changes after OnCreate are kept as fields;
        /// static labels stay as locals in OnCreate.
        /// </summary>
        TextView txtFirstNameValue, txtLastNameValue, txtProfessionalValue, txtSpecialityValue, txtCompanyNameValue, txtContactNumberValue, txtEmailAddressValue, txtCompanyName, txtContactNumber, txtEmailAddress, txtInvitedByname, txtInvitedBynameValue, txtChapterValue, txtLastName;
        /// <summary>
        /// Taken from the "VisitorId" intent extra, defaulting to 0 when it is missing; both the
        /// fetch in LoadApi and the delete use it.
        /// </summary>
        int VisitorId;
        /// <summary>
        /// Null until LoadApi gets a non-empty visitor list, then holds its first entry;
        /// BtnEdit_Click serializes it for the edit screen.
        /// </summary>
        Visitor objVisitor;
        /// <summary>
        /// Separator views hidden and shown together with their label/value rows, so no stray
        /// divider is left when a row is hidden.
        /// </summary>
        View viewCompanyName, viewContactNumber, viewEmailAddress, viewInvitedByname, viewLastname;
        #endregion

        #region OnCreate
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                // The base call and SetContentView must run before any FindViewById, which finds
                // nothing until the layout is inflated.
                base.OnCreate(savedInstanceState);

                // set our layout
                SetContentView(Resource.Layout.DetailInvitingVisitorActivity);

                // set our toolbar
                toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);

                TextView txtTitle = FindViewById<TextView>(Resource.Id.txtTitle);

                // SetUpActionBar works on the toolbar field, so it must run after the toolbar
                // lookup just above.
                SetUpActionBar();
                // The action bar's own title is cleared so only the custom txtTitle text appears
                // in the toolbar.
                SupportActionBar.Title = string.Empty;

                txtTitle.Text = Resources.GetString(Resource.String.detail_invited_list);

                TextView txtFirstNameLabel = FindViewById<TextView>(Resource.Id.txtFirstName);

                txtFirstNameValue = FindViewById<TextView>(Resource.Id.txtFirstNameValue);

                txtLastName = FindViewById<TextView>(Resource.Id.txtLastName);

                txtLastNameValue = FindViewById<TextView>(Resource.Id.txtLastNameValue);

                TextView txtProfessionalCategory = FindViewById<TextView>(Resource.Id.txtProfessionalCategory);

                txtProfessionalValue = FindViewById<TextView>(Resource.Id.txtProfessionalValue);

                TextView txtSpeciality = FindViewById<TextView>(Resource.Id.txtSpeciality);

                txtSpecialityValue = FindViewById<TextView>(Resource.Id.txtSpecialityValue);

                txtCompanyName = FindViewById<TextView>(Resource.Id.txtCompanyName);

                txtCompanyNameValue = FindViewById<TextView>(Resource.Id.txtCompanyNameValue);

                txtContactNumber = FindViewById<TextView>(Resource.Id.txtContactNumber);

                txtContactNumberValue = FindViewById<TextView>(Resource.Id.txtContactNumberValue);

                txtEmailAddress = FindViewById<TextView>(Resource.Id.txtEmailAddress);

                txtEmailAddressValue = FindViewById<TextView>(Resource.Id.txtEmailAddressValue);

                viewCompanyName = FindViewById<View>(Resource.Id.view1);

                viewContactNumber = FindViewById<View>(Resource.Id.view2);

                viewEmailAddress = FindViewById<View>(Resource.Id.view5);

                btnDelete = FindViewById<Button>(Resource.Id.btnDelete);

                btnEdit = FindViewById<Button>(Resource.Id.btnEdit);

                txtInvitedByname = FindViewById<TextView>(Resource.Id.txtInvitedByname);

                txtInvitedBynameValue = FindViewById<TextView>(Resource.Id.txtInvitedBynameValue);

                viewInvitedByname = FindViewById<View>(Resource.Id.view8);

                TextView txtChapter = FindViewById<TextView>(Resource.Id.txtChapter);

                txtChapterValue = FindViewById<TextView>(Resource.Id.txtChapterValue);

                viewLastname = FindViewById<View>(Resource.Id.view9);

                //set font
                txtFirstNameLabel.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtFirstNameValue.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtLastName.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtLastNameValue.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtProfessionalCategory.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtProfessionalValue.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtSpeciality.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtSpecialityValue.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtCompanyName.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtCompanyNameValue.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtContactNumber.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtContactNumberValue.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtEmailAddress.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtEmailAddressValue.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                btnDelete.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                btnEdit.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);

                txtTitle.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);

                // Both buttons stay hidden until LoadApi sees a loaded visitor with CanEdit true,
                // so neither can act before objVisitor is set.
                btnDelete.Visibility = ViewStates.Gone;
                btnEdit.Visibility = ViewStates.Gone;

                VisitorId = Intent.GetIntExtra("VisitorId", 0);

                // LoadApi is async void, so OnCreate returns before the data arrives, and OnResume
                // then starts a second load.
                LoadApi();
            }
            catch (Exception ex)
            {
                // Any failure during setup is only logged; the activity stays open with whatever
                // was bound up to that point.
                Utility.LogException(ex);
            }
        }
        #endregion

        #region OnResume
        protected override void OnResume()
        {
            try
            {
                base.OnResume();

                // Handlers are added on every resume and removed in OnPause, so each button has
                // exactly one subscription while the screen is visible.
                btnDelete.Click += BtnDelete_Click;
                btnEdit.Click += BtnEdit_Click;

                //call api for update list
                LoadApi();
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        #endregion

        #region OnPause
        protected override void OnPause()
        {
            try
            {
                base.OnPause();
                // Removing the handlers here keeps repeated pause/resume cycles from stacking
                // extra subscriptions onto the buttons.
                btnDelete.Click -= BtnDelete_Click;
                btnEdit.Click -= BtnEdit_Click;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        #endregion

        #region OnBackPressed
        public override void OnBackPressed()
        {
            try
            {
                base.OnBackPressed();
                // Closes the screen explicitly and then plays the shared exit transition from
                // Utils.
                this.Finish();
                Utils.ExitAnim(this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        #endregion

        #region OnOptionsItemSelected
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                int id = item.ItemId;

                // The toolbar's up arrow, enabled in SetUpActionBar, goes through OnBackPressed so
                // it closes the screen with the same animation as the back key.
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
                // After a logged failure, the base class still gets to handle the item.
                return base.OnOptionsItemSelected(item);
            }
        }
        #endregion

        #region BtnDelete_Click
        /// <summary>
        /// As an async void event handler, it catches its own exceptions because nothing awaits it.
        /// </summary>
        async void BtnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                // This local named objVisitor is the service, not the visitor field of the same
                // name; it is disposed when the block ends.
                using (VisitorService objVisitor = new VisitorService())
                {
                    LoadingIndicator.Instance.Show(this, Resources.GetString(Resource.String.loading));

                    // Deletes by the id from the intent, not by the id inside the loaded
                    // objVisitor.
                    var result = await objVisitor.DeleteVisitor(VisitorId);

                    LoadingIndicator.Instance.Dismiss();

                    // A null result shows nothing; the loading indicator has already been
                    // dismissed.
                    if (result != null)
                    {
                        if (result.Status == StatusType.Success)
                        {
                            Utils.ToastMessage(this, Resources.GetString(Resource.String.deleted_successfully));

                            // After a successful delete the screen closes, because there is no
                            // longer a record to show.
                            OnBackPressed();
                        }
                        else
                        {
                            Utils.CustomToast(this, result.ErrorMessage);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Dismissing here keeps the indicator from staying on screen when the call throws.
                LoadingIndicator.Instance.Dismiss();
                Utility.LogException(ex);
            }
        }
        #endregion

        #region BtnEdit_Click
        void BtnEdit_Click(object sender, EventArgs e)
        {
            try
            {
                var intent = new Intent(this, typeof(InvitingVisitorActivity));
                intent.PutExtra("IsEdit", true);
                // The visitor travels as a JSON string under "Visitor", with "IsEdit" set to true;
                // the button is visible only after LoadApi set objVisitor, so it is not null on
                // that path.
                intent.PutExtra("Visitor", JsonConvert.SerializeObject(objVisitor));
                StartActivity(intent);
                Utils.EnterAnim(this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        #endregion

        #region LoadApi
        /// <summary>
        /// It runs from both OnCreate and OnResume, and exits early without the network or on a
        /// failed fetch.
        /// </summary>
        async void LoadApi()
        {
            try
            {
                // Without a network there is nothing to show, so the user gets a toast and the
                // screen closes.
                if (!Utils.IsNetworkAvailable)
                {
                    Utils.CustomToast(this, Resources.GetString(Resource.String.no_internet));

                    OnBackPressed();

                    return;
                }

                using (VisitorService objVisitors = new VisitorService())
                {
                    LoadingIndicator.Instance.Show(this, Resources.GetString(Resource.String.loading));

                    // Requests the visitor by VisitorId; the remaining arguments are passed
                    // through as written.
                    var result = await objVisitors.GetVisitor(VisitorId, -1, false, null, null);

                    //load chapter from api
                    var GetAllChapter = SQLClient<Chapter>.Instance.GetAll();
                    // When the local Chapter table is empty, LoadChapterApi is awaited before the
                    // chapter lookup below reads that table again.
                    if (GetAllChapter.Count == 0)
                    {
                        await LoadChapterApi();
                    }

                    // LoadChapterApi shows and dismisses the indicator itself, so this dismiss
                    // closes the indicator shown at the start of this method.
                    LoadingIndicator.Instance.Dismiss();

                    if (result != null)
                    {
                        if (result.Status == StatusType.Success)
                        {
                            // The result is read as a list even for a single id; only index 0 is
                            // used.
                            var visitor = Extensions.Deserialize<System.Collections.Generic.List<Visitor>>(result.Result.ToString());

                            if (visitor.Count > 0)
                            {
                                objVisitor = visitor[0];

                                // Edit and Delete become visible only when the server marks this
                                // visitor as editable; otherwise both are hidden again on each
                                // reload.
                                if (objVisitor.CanEdit == true)
                                {
                                    btnDelete.Visibility = ViewStates.Visible;
                                    btnEdit.Visibility = ViewStates.Visible;
                                }
                                else
                                {
                                    btnDelete.Visibility = ViewStates.Gone;
                                    btnEdit.Visibility = ViewStates.Gone;

                                }
                                txtFirstNameValue.Text = objVisitor.FirstName;
                                // The last-name row is set visible or hidden on every load, so a
                                // reload matches the current data.
                                if (!string.IsNullOrEmpty(objVisitor.LastName))
                                {
                                    txtLastNameValue.Visibility = ViewStates.Visible;
                                    txtLastName.Visibility = ViewStates.Visible;
                                    viewLastname.Visibility = ViewStates.Visible;
                                    txtLastNameValue.Text = objVisitor.LastName;
                                }
                                else
                                {
                                    txtLastNameValue.Visibility = ViewStates.Gone;
                                    txtLastName.Visibility = ViewStates.Gone;
                                    viewLastname.Visibility = ViewStates.Gone;
                                }

                                //chapter filter by id
                                var objChapter = SQLClient<Chapter>.Instance.GetAll().Where(x => x.ChapterId.Equals(objVisitor.ChapterId)).ToList();

                                // When no local chapter matches ChapterId, the chapter value keeps
                                // the text it already had.
                                if (objChapter.Count > 0)
                                {
                                    txtChapterValue.Text = objChapter[0].Name;
                                }

                                //professional category
                                var objCategory = SQLClient<Category>.Instance.GetAll().Where(x => x.CategoryId.Equals(objVisitor.CategoryId)).ToList();

                                // Category names come only from the local Category table; this
                                // method never fetches categories, so a missing match leaves the
                                // text unchanged.
                                if (objCategory.Count > 0)
                                {
                                    txtProfessionalValue.Text = objCategory[0].Name;
                                }

                                txtSpecialityValue.Text = objVisitor.Speciality;

                                // An empty company name hides its label, value and separator
                                // together.
                                if (!string.IsNullOrEmpty(objVisitor.CompanyName))
                                {
                                    txtCompanyNameValue.Text = objVisitor.CompanyName;
                                }
                                else
                                {
                                    txtCompanyNameValue.Visibility = ViewStates.Gone;
                                    txtCompanyName.Visibility = ViewStates.Gone;
                                    viewCompanyName.Visibility = ViewStates.Gone;
                                }

                                // The contact row follows the same rule: an empty number hides its
                                // label, value and separator.
                                if (!string.IsNullOrEmpty(objVisitor.ContactNo))
                                {
                                    txtContactNumberValue.Text = objVisitor.ContactNo;
                                }
                                else
                                {
                                    txtContactNumberValue.Visibility = ViewStates.Gone;
                                    txtContactNumber.Visibility = ViewStates.Gone;
                                    viewContactNumber.Visibility = ViewStates.Gone;
                                }

                                // The email row follows the same rule as company and contact.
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
                                // The invited-by row appears only when the signed-in user's role
                                // is VHL.
                                if (Settings.User.UserRole.Equals(UserRole.VHL))
                                {
                                    txtInvitedByname.Visibility = ViewStates.Visible;
                                    txtInvitedBynameValue.Visibility = ViewStates.Visible;
                                    viewInvitedByname.Visibility = ViewStates.Visible;
                                    txtInvitedBynameValue.Text = objVisitor.InvitedByName;
                                }
                                else
                                {
                                    txtInvitedByname.Visibility = ViewStates.Gone;
                                    txtInvitedBynameValue.Visibility = ViewStates.Gone;
                                    viewInvitedByname.Visibility = ViewStates.Gone;
                                }
                            }
                            else
                            {
                                // An empty list means the record was not found; OkClick closes the
                                // screen once the user confirms.
                                Utils.ShowAlert(this, "", Resources.GetString(Resource.String.record_not_exit), "", OkClick, Resources.GetString(Resource.String.ok));
                            }
                        }
                        else
                        {
                            // A non-success status shows the server's error message and closes the
                            // screen.
                            Utils.CustomToast(this, result.ErrorMessage);
                            OnBackPressed();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The indicator is dismissed here as well so a thrown exception never leaves it
                // showing.
                LoadingIndicator.Instance.Dismiss();
                Utility.LogException(ex);
            }
        }
        #endregion

        #region LoadChapterApi
        /// <summary>
        /// It returns a Task rather than void so LoadApi can await it before reading the chapter
        /// table.
        /// </summary>
        async System.Threading.Tasks.Task LoadChapterApi()
        {
            try
            {
                // Without a network it returns silently, and LoadApi's chapter lookup may then
                // find no match.
                if (!Utils.IsNetworkAvailable)
                    return;

                // It shows its own indicator with no message and dismisses it once the call
                // returns.
                LoadingIndicator.Instance.Show(this, null);
                //get chapter from api
                using (ChapterService objChapterService = new ChapterService())
                {
                    // Only a non-success status is acted on here; the result content is not read
                    // in this method.
                    var result = await objChapterService.GetChapter(0, false);

                    LoadingIndicator.Instance.Dismiss();

                    if (result != null)
                    {
                        if (result.Status != StatusType.Success)
                        {
                            Utils.CustomToast(this, result.ErrorMessage);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        #endregion

        #region OkClick
        /// <summary>
        /// Callback from the not-found alert in LoadApi; the screen closes only when isClicked is
        /// true.
        /// </summary>
        void OkClick(bool isClicked)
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
        #endregion

        #region SetUpActionBar
        void SetUpActionBar()
        {
            try
            {
                // Applies the shared navigation bar colors before the toolbar becomes the support
                // action bar.
                toolbar.SetBackgroundColor(Utils.TopNavBackgroundColor);
                toolbar.SetTitleTextColor(Utils.TopNavBarForegroundColor);
                // Sets the Toolbar to act as the ActionBar for this Activity window.
                // Make sure the toolbar exists in the activity and is not null
                SetSupportActionBar(toolbar);

                // These three calls enable the back arrow with the app's own icon, whose taps
                // OnOptionsItemSelected handles as Android.Resource.Id.Home.
                SupportActionBar.SetHomeButtonEnabled(true);
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                SupportActionBar.SetHomeAsUpIndicator(Resource.Mipmap.back);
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
