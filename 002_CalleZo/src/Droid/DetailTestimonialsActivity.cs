using Android.App;
using Android.OS;
using Android.Widget;
using System;
using System.IO;
using static Android.Widget.CompoundButton;
using Android.Views;
using System.Collections.Generic;
using CalleZo.Droid;
using Android.Content.PM;
using Newtonsoft.Json;
using Android.Graphics;

namespace CalleZo.Droid
{
    // Portrait only, so the activity is never recreated by rotation while a request is in flight.
    [Android.App.Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    #region DetailTestimonialsActivity
    public class DetailTestimonialsActivity : BaseActivity
    {
        #region Global Object
        Android.Support.V7.Widget.Toolbar toolbar;
        Android.Widget.Button btnDelete, btnEdit, btnContactUs, btnDecline;
        TextView txtFromMemberNameValue, txtToMemberNameValue;
        TextView txtDateValue, txtDescriptionValue;
        TextView txtDocument, txtDocumentValue;

        int TestimonialId;
        List<Testimonial> latTestimonial;
        Testimonial objTestimonial;
        bool IsReceived;
        bool IsTestimonialList;

        Android.Views.View viewDocument;
        Testimonial testimonial;
        #endregion

        #region OnCreate
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.activity_detail_testimonials);
                toolbar = (Android.Support.V7.Widget.Toolbar)FindViewById(Resource.Id.toolbar);
                TextView txtTitle = FindViewById<TextView>(Resource.Id.txtTitle);
                SetUpActionBar();
                this.SupportActionBar.Title = string.Empty;
                // The title uses the EditTestimonial string in every mode, including
                // approve/decline.
                txtTitle.Text = Resources.GetString(Resource.String.EditTestimonial);

                //FromMemberUserName
                TextView txtFromMemberName = FindViewById<TextView>(Resource.Id.txtFromMemberName);
                txtFromMemberNameValue = FindViewById<TextView>(Resource.Id.txtFromMemberNameValue);
                //MemberUserName
                TextView txtToMemberName = FindViewById<TextView>(Resource.Id.txtToMemberName);
                txtToMemberNameValue = FindViewById<TextView>(Resource.Id.txtToMemberNameValue);
                //Date
                TextView txtDate = FindViewById<TextView>(Resource.Id.txtDate);
                txtDateValue = FindViewById<TextView>(Resource.Id.txtDateValue);
                //Description
                TextView txtDescription = FindViewById<TextView>(Resource.Id.txtDescription);
                txtDescriptionValue = FindViewById<TextView>(Resource.Id.txtDescriptionValue);
                //Button Delete and Edit
                btnDelete = FindViewById<Android.Widget.Button>(Resource.Id.btnDelete);
                btnEdit = FindViewById<Android.Widget.Button>(Resource.Id.btnEdit);
                btnContactUs = FindViewById<Android.Widget.Button>(Resource.Id.btnContactUs);
                btnDecline = FindViewById<Android.Widget.Button>(Resource.Id.btnCancel);

                LinearLayout linearButton = FindViewById<LinearLayout>(Resource.Id.linearButton);
                // The approve/decline row stays hidden unless the screen was opened from the
                // testimonial list.
                linearButton.Visibility = ViewStates.Gone;
                //document layout
                txtDocument = FindViewById<TextView>(Resource.Id.txtDocument);
                txtDocumentValue = FindViewById<TextView>(Resource.Id.txtDocumentValue);
                viewDocument = FindViewById<Android.Views.View>(Resource.Id.viewDocument);

                //font family
                txtFromMemberName.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtFromMemberNameValue.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtToMemberName.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtToMemberNameValue.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtDate.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtDateValue.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtDescription.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtDescriptionValue.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                btnDelete.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);

                btnEdit.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                btnContactUs.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                btnDecline.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                txtTitle.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);

                //hand visiblity for button 
                btnDelete.Visibility = ViewStates.Gone;
                btnEdit.Visibility = ViewStates.Gone;

                // A missing TestimonialId extra gives 0. Received marks a testimonial written for
                // the current member; TestimonialList opens it for approval.
                TestimonialId = Intent.GetIntExtra("TestimonialId", 0);
                IsReceived = Intent.GetBooleanExtra("Received", false);
                IsTestimonialList = Intent.GetBooleanExtra("TestimonialList", false);


                // This only repeats the hidden defaults set above.
                if (IsReceived)
                {
                    btnDelete.Visibility = ViewStates.Gone;
                    btnEdit.Visibility = ViewStates.Gone;
                    linearButton.Visibility = ViewStates.Gone;
                }


                // This runs after the Received check, so when both extras are true the
                // approve/decline row is shown.
                if (IsTestimonialList)
                {
                    btnDelete.Visibility = ViewStates.Gone;
                    btnEdit.Visibility = ViewStates.Gone;
                    linearButton.Visibility = ViewStates.Visible;
                }
                // OnResume calls LoadApi again, so the screen fetches twice on first open.
                LoadApi();
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        #endregion

        protected override void OnResume()
        {
            try
            {
                base.OnResume();

                LoadApi();
                // Handlers are attached here and detached in OnPause, so each click fires once
                // however often the screen pauses and resumes. Keep both lists the same.
                btnDelete.Click += BtnDelete_Click;
                btnEdit.Click += BtnEdit_Click;
                btnContactUs.Click += BtnContactUs_Click;
                txtDocumentValue.Click += TxtDocumentValue_Click;
                txtDocument.Click += TxtDocumentValue_Click;
                btnDecline.Click += BtnDecline_Click;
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
                btnContactUs.Click -= BtnContactUs_Click;
                txtDocumentValue.Click -= TxtDocumentValue_Click;
                txtDocument.Click -= TxtDocumentValue_Click;
                btnDecline.Click -= BtnDecline_Click;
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
                base.OnBackPressed();
                this.Finish();
                // The exit animation is applied after Finish so it belongs to this screen's
                // closing transition.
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
                switch (id)
                {
                    // The toolbar's up arrow behaves exactly like the Back key.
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



        #region methods
        private void BtnEdit_Click(object sender, EventArgs e)
        {
            try
            {
                Android.Content.Intent intent = new Android.Content.Intent(this, typeof(TestimonialsActivity));
                intent.PutExtra("IsEdit", true);
                // The edit screen gets the whole loaded testimonial as JSON. objTestimonial is
                // only set once LoadApi has returned at least one item.
                intent.PutExtra("Testimonial", JsonConvert.SerializeObject(objTestimonial));
                StartActivity(intent);
                Utils.EnterAnim(this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        private void TxtDocumentValue_Click(object sender, EventArgs e)
        {
            try
            {
                Android.Content.Intent intent = new Android.Content.Intent(this, typeof(PdfLoadActivity));
                // The document path is the server's image base joined with PDFUrl as it stands.
                // The viewer title is only the file name, so "docs/a.pdf" shows "a.pdf".
                intent.PutExtra("Path", "http://api.network-portal.example/images/" + objTestimonial.PDFUrl);
                intent.PutExtra("Title", System.IO.Path.GetFileName(objTestimonial.PDFUrl));
                intent.PutExtra("IsPdf", true);
                StartActivity(intent);
                Utils.EnterAnim(this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// btnContactUs acts as the Approve button. It needs latTestimonial to be loaded. With no
        /// network it leaves the screen instead of retrying.
        /// </summary>
        private void BtnContactUs_Click(object sender, EventArgs e)
        {
            try
            {
                if (!Utils.IsNetworkAvailable)
                {
                    Utils.CustomToast(this, Resources.GetString(Resource.String.NO_NETWORK));
                    OnBackPressed();
                    return;
                }

                // A fresh object is built from the first loaded item. FromMemberUserName and
                // PDFUrl are not copied, and only IsConfirmed differs from the loaded values.
                testimonial = new Testimonial();
                testimonial.TestimonialId = latTestimonial[0].TestimonialId;
                testimonial.MemberUserId = latTestimonial[0].MemberUserId;
                testimonial.MemberUserName = latTestimonial[0].MemberUserName;
                testimonial.Date = latTestimonial[0].Date;
                testimonial.Description = latTestimonial[0].Description;
                testimonial.CanEdit = latTestimonial[0].CanEdit;
                testimonial.IsConfirmed = TestimonialState.Approved;
                
                ApproveDeclineCall();
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        private void BtnDecline_Click(object sender, EventArgs e)
        {
            try
            {
                // DeclineClick receives true only when the user picks yes in this dialog.
                Utils.ShowAlert(this, Resources.GetString(Resource.String.APP_NAME), Resources.GetString(Resource.String.MSG_YES), Resources.GetString(Resource.String.MSG_NO), DeclineClick, Resources.GetString(Resource.String.MSG_DECLINE_TESTIMONIAL));
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// This mirrors BtnContactUs_Click but sends TestimonialState.Declined.
        /// </summary>
        private void DeclineClick(bool IsDecline)
        {
            try
            {
                if (IsDecline)

                {
                    if (!Utils.IsNetworkAvailable)
                    {
                        Utils.CustomToast(this, Resources.GetString(Resource.String.NO_NETWORK));
                        OnBackPressed();
                        return;
                    }

                    testimonial = new Testimonial();
                    testimonial.TestimonialId = latTestimonial[0].TestimonialId;
                    testimonial.MemberUserId = latTestimonial[0].MemberUserId;
                    testimonial.MemberUserName = latTestimonial[0].MemberUserName;
                    testimonial.Date = latTestimonial[0].Date;
                    testimonial.Description = latTestimonial[0].Description;
                    testimonial.CanEdit = latTestimonial[0].CanEdit;
                    testimonial.IsConfirmed = TestimonialState.Declined;

                    ApproveDeclineCall();
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Sends the shared testimonial field built by the approve or decline handler, and does
        /// nothing while it is null. The local objTestimonial here hides the field of the same
        /// name. On success the screen closes; on an error message it stays open.
        /// </summary>
        private async void ApproveDeclineCall()
        {
            try
            {
                if (testimonial != null)
                {
                    using (TestimonialService objTestimonial = new TestimonialService())
                    {
                        LoadingIndicator.Instance.Show(this, Resources.GetString(Resource.String.LOADING));
                        var result = await objTestimonial.Testimonial(testimonial);

                        // The indicator is dismissed before the result is checked, so a null
                        // result leaves the screen silently.
                        LoadingIndicator.Instance.Dismiss();
                        if (result != null)
                        {
                            if (result.Status == StatusType.Success)
                            {
                                Utils.CustomToast(this, Resources.GetString(Resource.String.TESTIMONIAL_UPDATED_SUCCESSFULLY));
                                OnBackPressed();
                            }
                            else
                            {
                                Utils.CustomToast(this, result.ErrorMessage);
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

        private async void BtnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                using (TestimonialService objSTestimonial = new TestimonialService())
                {
                    LoadingIndicator.Instance.Show(this, Resources.GetString(Resource.String.LOADING));
                    // Delete uses the id from the intent, not the id of the loaded testimonial.
                    var result = await objSTestimonial.DeleteTestimonial(TestimonialId);

                    LoadingIndicator.Instance.Dismiss();
                    if (result != null)
                    {
                        if (result.Status == StatusType.Success)
                        {
                            Utils.ToastMessage(this, Resources.GetString(Resource.String.DELETE_SUCCESSFULLY));
                            // A successful delete closes the screen, so it is never shown for a
                            // testimonial that no longer exists.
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
                // The indicator is dismissed here because an exception after Show would skip the
                // Dismiss above.
                LoadingIndicator.Instance.Dismiss();
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Fetches the testimonial and decides which buttons show. It runs from OnCreate and again
        /// on every OnResume, so coming back from the edit screen shows the saved values. With no
        /// network it shows a toast and leaves the screen.
        /// </summary>
        private async void LoadApi()
        {
            try
            {
                if (!Utils.IsNetworkAvailable)
                {
                    Utils.CustomToast(this, Resources.GetString(Resource.String.NO_NETWORK));
                    OnBackPressed();
                    return;
                }

                using (TestimonialService objSTestimonial = new TestimonialService())
                {
                    LoadingIndicator.Instance.Show(this, Resources.GetString(Resource.String.LOADING));

                    JResponse result;
                    // From the list, the second flag is false; otherwise it is true.
                    // TestimonialService decides what these flags mean.
                    if (IsTestimonialList)
                         result = await objSTestimonial.GetTestimonial(TestimonialId, false, false);
                    else
                         result = await objSTestimonial.GetTestimonial(TestimonialId, true,false);

                    LoadingIndicator.Instance.Dismiss();
                    if (result != null)
                    {
                        if (result.Status == StatusType.Success)
                        {
                            // The server returns a list, but only the first element is used and
                            // kept.
                            latTestimonial = Extensions.Deserialize<List<Testimonial>>(result.Result.ToString());
                            if (latTestimonial.Count > 0)
                            {
                                objTestimonial = latTestimonial[0];
                                // Edit and Delete can only appear when the screen was not opened
                                // as received and the server reports CanEdit.
                                if (!IsReceived)
                                {
                                    if (objTestimonial.CanEdit)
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


                                // A declined testimonial never shows Edit or Delete, even with
                                // CanEdit true. This check must stay after the CanEdit branch, or
                                // that branch would show them again.
                                if(objTestimonial.IsConfirmed == TestimonialState.Declined)
                                {
                                    btnDelete.Visibility = ViewStates.Gone;
                                    btnEdit.Visibility = ViewStates.Gone;
                                }

                                // The "to" field shows MemberUserName, and the "from" field shows
                                // FromMemberUserName.
                                txtToMemberNameValue.Text = objTestimonial.MemberUserName;
                                txtFromMemberNameValue.Text = objTestimonial.FromMemberUserName;

                                // In a custom format, "/" is replaced by the current culture's
                                // date separator, so the output is not always slash-separated.
                                txtDateValue.Text = objTestimonial.Date.ToString("MM/dd/yyyy");
                                txtDescriptionValue.Text = objTestimonial.Description;


                                // The document label, value and divider are shown or hidden
                                // together, depending only on whether PDFUrl is null or empty.
                                if (!string.IsNullOrEmpty(objTestimonial.PDFUrl))
                                {
                                    txtDocument.Visibility = ViewStates.Visible;
                                    txtDocumentValue.Visibility = ViewStates.Visible;
                                    viewDocument.Visibility = ViewStates.Visible;
                                    txtDocumentValue.Text = System.IO.Path.GetFileName(objTestimonial.PDFUrl);
                                }
                                else
                                {
                                    txtDocument.Visibility = ViewStates.Gone;
                                    txtDocumentValue.Visibility = ViewStates.Gone;
                                    viewDocument.Visibility = ViewStates.Gone;
                                }
                            }
                            else
                            {
                                // An empty list means the testimonial no longer exists. OkClick
                                // closes the screen when the alert is confirmed.
                                Utils.ShowAlert(this, "", Resources.GetString(Resource.String.MSG_TESTIMONIAL_REMOVED), "", OkClick, Resources.GetString(Resource.String.Ok));
                            }
                        }
                        else
                        {
                            // On a failed status the server's message is shown and the screen
                            // closes.
                            Utils.CustomToast(this, result.ErrorMessage);
                            OnBackPressed();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // This keeps the loading indicator from staying on screen when parsing or binding
                // throws after Show.
                LoadingIndicator.Instance.Dismiss();
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Leaves the screen only when the alert reports a click, so dismissing it another way
        /// keeps the screen open.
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
        /// Colours are applied before the toolbar becomes the support action bar. The back-arrow
        /// icon replaces the default up indicator, and its clicks arrive as
        /// Android.Resource.Id.Home.
        /// </summary>
        private void SetUpActionBar()
        {
            try
            {
                toolbar.SetBackgroundColor(Utils.TopNavBackgroundColor);
                toolbar.SetTitleTextColor((int)Utils.TopNavBarForegroundColor);
                SetSupportActionBar(toolbar);
                this.SupportActionBar.SetHomeButtonEnabled(true);
                this.SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                this.SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_arrow_back_at);
                Utils.EditToolbar(toolbar, this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        #endregion
    }
    #endregion
}
