/*
 * Shows one specific ask passed in as JSON through the launching intent and, when the ask is
 * marked open, lets the user complete or delete it on the server. OnCreate deserializes the ask,
 * keeps it and its id in fields, and fills the views according to SpecifyAskType. The complete
 * handler sends the whole ask back with IsCompleted set, while the delete handler sends only the
 * id; both close the screen on success. Button handlers are attached in OnResume and removed in
 * OnPause.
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
    public class DetailSpecificAskActivity : BaseActivity
    {
        #region Declaration
        /// <summary>
        /// Assigned in OnCreate before SetUpActionBar, which depends on it.
        /// </summary>
        private Android.Support.V7.Widget.Toolbar toolbar;

        /// <summary>
        /// Ask deserialized from the "DetailSpecific" extra; BtnComplete_Click changes this same
        /// instance and sends it back.
        /// </summary>
        public SpecifyAsk objSpecificAsk;
        Button btnDelete, btnComplete;
        /// <summary>
        /// Copied from the ask's SpecifyAskId in OnCreate and stays 0 when deserialization yields
        /// null; the delete handler uses only this id.
        /// </summary>
        private int SpecificId;
        #endregion
        #region OverrideMethod
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);

                SetContentView(Resource.Layout.DetailSpecificAsk);
                toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
                TextView txtHeading = FindViewById<TextView>(Resource.Id.txtHeading);
                SetUpActionBar();
                // SupportActionBar exists only after SetUpActionBar, so blanking the title must
                // come after that call; the heading TextView carries the screen name instead.
                SupportActionBar.Title = string.Empty;
                txtHeading.Text = this.Resources.GetString(Resource.String.strDetailsOfSpecific);

                txtHeading.SetTypeface(FontFactory.GetRobotoMedium(this), Android.Graphics.TypefaceStyle.Normal);
                // Unlike the referral screen, these views are locals because every text is set
                // once here and nothing reloads the ask later.
                TextView txtTypeOfAsk = FindViewById<TextView>(Resource.Id.txtTypeOfAsk);
                TextView txtTypeOfAskValue = FindViewById<TextView>(Resource.Id.txtTypeOfAskValue);
                LinearLayout lytPersonnel = FindViewById<LinearLayout>(Resource.Id.lytPersonnel);
                TextView txtName = FindViewById<TextView>(Resource.Id.txtName);
                TextView txtNameValue = FindViewById<TextView>(Resource.Id.txtNameValue);
                TextView txtJob = FindViewById<TextView>(Resource.Id.txtJob);
                TextView txtJobValue = FindViewById<TextView>(Resource.Id.txtJobValue);
                TextView txtCompany = FindViewById<TextView>(Resource.Id.txtCompany);
                TextView txtCompanyValue = FindViewById<TextView>(Resource.Id.txtCompanyValue);
                TextView txtLocation = FindViewById<TextView>(Resource.Id.txtLocation);
                TextView txtLocationValue = FindViewById<TextView>(Resource.Id.txtLocationValue);
                TextView txtComment = FindViewById<TextView>(Resource.Id.txtDescription);
                TextView txtCommentValue = FindViewById<TextView>(Resource.Id.txtDescriptionValue);
                btnDelete = FindViewById<Button>(Resource.Id.btnDelete);
                btnComplete = FindViewById<Button>(Resource.Id.btnComplete);

                txtTypeOfAsk.SetTypeface(FontFactory.GetRobotoRegular(this), Android.Graphics.TypefaceStyle.Normal);
                txtTypeOfAskValue.SetTypeface(FontFactory.GetRobotoRegular(this), Android.Graphics.TypefaceStyle.Normal);
                txtName.SetTypeface(FontFactory.GetRobotoRegular(this), Android.Graphics.TypefaceStyle.Normal);
                txtNameValue.SetTypeface(FontFactory.GetRobotoRegular(this), Android.Graphics.TypefaceStyle.Normal);
                txtJob.SetTypeface(FontFactory.GetRobotoRegular(this), Android.Graphics.TypefaceStyle.Normal);
                txtJobValue.SetTypeface(FontFactory.GetRobotoRegular(this), Android.Graphics.TypefaceStyle.Normal);
                txtCompany.SetTypeface(FontFactory.GetRobotoRegular(this), Android.Graphics.TypefaceStyle.Normal);
                txtCompanyValue.SetTypeface(FontFactory.GetRobotoRegular(this), Android.Graphics.TypefaceStyle.Normal);
                txtLocation.SetTypeface(FontFactory.GetRobotoRegular(this), Android.Graphics.TypefaceStyle.Normal);
                txtLocationValue.SetTypeface(FontFactory.GetRobotoRegular(this), Android.Graphics.TypefaceStyle.Normal);
                txtComment.SetTypeface(FontFactory.GetRobotoRegular(this), Android.Graphics.TypefaceStyle.Normal);
                txtCommentValue.SetTypeface(FontFactory.GetRobotoRegular(this), Android.Graphics.TypefaceStyle.Normal);
                // When deserialization yields null, the filling block is skipped, but the buttons
                // are still set from isOpen below.
                objSpecificAsk = Newtonsoft.Json.JsonConvert.DeserializeObject<SpecifyAsk>(this.Intent.GetStringExtra("DetailSpecific"));
                bool isOpen = this.Intent.GetBooleanExtra("Open", false);
                if (objSpecificAsk != null)
                {
                    SpecificId = objSpecificAsk.SpecifyAskId;
                    // Type 1 shows the personnel block with name, job, company and location, and
                    // its type label reuses the same string as the screen heading. Types 2 and 3
                    // hide that block and get their own labels, and any other type hides the block
                    // and leaves the type value unset.
                    if (objSpecificAsk.SpecifyAskType == 1)
                    {
                        lytPersonnel.Visibility = ViewStates.Visible;
                        txtTypeOfAskValue.Text = this.Resources.GetString(Resource.String.strDetailsOfSpecific);
                        txtNameValue.Text = objSpecificAsk.Name;
                        txtJobValue.Text = objSpecificAsk.Designation;
                        txtCompanyValue.Text = objSpecificAsk.Companyname;
                        txtLocationValue.Text = objSpecificAsk.Location;
                    }
                    else
                    {
                        lytPersonnel.Visibility = ViewStates.Gone;
                        if (objSpecificAsk.SpecifyAskType == 3)
                        {
                            txtTypeOfAskValue.Text = this.Resources.GetString(Resource.String.strCoBusiness);
                        }
                        else if (objSpecificAsk.SpecifyAskType == 2)
                        {
                            txtTypeOfAskValue.Text = this.Resources.GetString(Resource.String.strMystery);
                        }
                    }
                    // The comment is shown for every type.
                    txtCommentValue.Text = objSpecificAsk.Comment;
                }
                // Complete and delete appear only when the "Open" extra is true; that extra
                // defaults to false.
                if (isOpen)
                {
                    btnDelete.Visibility = ViewStates.Visible;
                    btnComplete.Visibility = ViewStates.Visible;
                }
                else
                {
                    btnDelete.Visibility = ViewStates.Gone;
                    btnComplete.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                // A setup failure is only logged, and the screen stays open in whatever state it
                // reached.
                Utility.LogException(ex);
            }
        }
        protected override void OnResume()
        {
            try
            {
                base.OnResume();
                // Handlers are added here and removed in OnPause, so each button holds one
                // subscription while the screen is in front.
                btnComplete.Click += BtnComplete_Click;
                btnDelete.Click += BtnDelete_Click;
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
                btnComplete.Click -= BtnComplete_Click;
                btnDelete.Click -= BtnDelete_Click;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        #endregion
        #region Button Click
        /// <summary>
        /// Marks the ask completed and saves the whole object through SpecifyAsk. Success shows a
        /// toast and closes the screen, a failed status shows the server's ErrorMessage, and a null
        /// response only dismisses the indicator.
        /// </summary>
        private async void BtnComplete_Click(object sender, EventArgs e)
        {
            try
            {
                // The flag is set on the kept instance before the request, so it stays true in
                // memory even if the request fails.
                objSpecificAsk.IsCompleted = true;
                using (SpecifyAskService objSpecific = new SpecifyAskService())
                {
                    // The indicator is dismissed after the await, and again in the catch so an
                    // exception does not leave it showing.
                    LoadingIndicator.Instance.Show(this, this.Resources.GetString(Resource.String.please_wait));
                    JResponse objResponse = await objSpecific.SpecifyAsk(objSpecificAsk);
                    LoadingIndicator.Instance.Dismiss();
                    if (objResponse != null)
                    {
                        if (objResponse.Status == StatusType.Success)
                        {
                            Utils.CustomToast(this, this.Resources.GetString(Resource.String.msgSpecificUpdated));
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
        /// <summary>
        /// Deletes the ask by SpecificId and closes the screen on success; a failed status shows
        /// the server's ErrorMessage.
        /// </summary>
        private async void BtnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                // This local service variable shares its name with the objSpecificAsk field and
                // hides that field inside the using block.
                using (SpecifyAskService objSpecificAsk = new SpecifyAskService())
                {
                    LoadingIndicator.Instance.Show(this, this.Resources.GetString(Resource.String.please_wait));
                    JResponse objResponse = await objSpecificAsk.DeleteSpecificAsk(SpecificId);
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
        #region Override Method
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
                // Home is the up arrow enabled in SetUpActionBar; it closes the screen through
                // OnBackPressed, like the back key.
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
        #region Custom Method
        /// <summary>
        /// Colours the toolbar from Utils, installs it as the support action bar and enables the up
        /// arrow handled as Home in OnOptionsItemSelected.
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
