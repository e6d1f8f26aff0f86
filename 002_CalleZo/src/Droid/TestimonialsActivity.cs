/*
 * Shows a form for creating or editing a testimonial about a member, with a selected member, a
 * date, a description and an optional PDF attachment. OnCreate builds the views, and when the
 * launching intent carries IsEdit it fills them from a JSON-serialised Testimonial. OnResume
 * attaches the click handlers and OnPause detaches them. Member choice and PDF picking both go out
 * through StartActivityForResult and return in OnActivityResult, which updates objMemberSelection
 * or the local PDF path and sets Isonactivity. On submit, a locally picked PDF is first uploaded
 * as Base64 through UploadMediaService, and then the Testimonial is sent through
 * TestimonialService before the screen closes.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Newtonsoft.Json;
using System;
using System.IO;
using Java.Util;
using Android.Net;
using TypefaceStyle = Android.Graphics.TypefaceStyle;

namespace CalleZo.Droid
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class TestimonialsActivity : BaseActivity
    {
        private Android.Support.V7.Widget.Toolbar toolbar;
        private Button btnSubmit, btnUploadPdf;
        private Calendar dateOfBirthCalendar = Calendar.Instance;
        private EditText edtDate, edtDescription;
        /// <summary>
        /// Holds the chosen member. Only its Id is checked on submit, so in edit mode OnCreate
        /// copies the stored MemberUserId into it and the form passes validation without a new
        /// selection.
        /// </summary>
        private Member objMemberSelection = new Member();
        /// <summary>
        /// The object that is sent on submit. In edit mode it is replaced by the deserialised
        /// intent extra, so it keeps the server-side fields that the form never touches.
        /// </summary>
        private Testimonial Testimonial = new Testimonial();
        private TextView txtMemberNameValue, txtPdfName;
        private RelativeLayout rltMemberName, rltPdf;
        /// <summary>
        /// Read once from the "IsEdit" intent extra. It picks the prefill path, the Save caption
        /// and the success message, and it lets RltPdf_Click open the already stored remote PDF.
        /// </summary>
        private bool IsEdit;
        /// <summary>
        /// Request code for the member picker round trip, matched in OnActivityResult. The PDF
        /// picker uses the literal 2 instead.
        /// </summary>
        private const int RequestGalleryId = 1;
        private ImageView imgPdfDelete;
        private Android.Net.Uri targeturi;
        /// <summary>
        /// Both storage permissions are requested together, but PermissionDialog only checks the
        /// read permission before it skips the request.
        /// </summary>
        private readonly string[] PermissionsStorage = { Android.Manifest.Permission.ReadExternalStorage, Android.Manifest.Permission.WriteExternalStorage };
        /// <summary>
        /// filePathPdf is the local path of a newly picked PDF. pdfResponceUrl stays empty until an
        /// upload succeeds and is only copied into the Testimonial when it is non-empty.
        /// </summary>
        private string _filename, filePathPdf, pdfResponceUrl;
        private byte[] _pdfPathbytes;
        /// <summary>
        /// True only while a locally picked PDF is waiting to be uploaded. It decides whether
        /// tapping the PDF row opens the local file, whether submit uploads first, and who shows
        /// the loading indicator.
        /// </summary>
        private bool Isonactivity = false;
        /// <summary>
        /// Every lifecycle and handler method wraps its body in try/catch and logs through
        /// Utility.LogException, so a failure leaves the screen open instead of crashing it.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);

                SetContentView(Resource.Layout.attach_activity);

                toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
                var tvToolbarTitle = FindViewById<TextView>(Resource.Id.toolbar_title);

                // Must run after the toolbar lookup and before SupportActionBar is used, because
                // SupportActionBar stays null until SetSupportActionBar is called inside it.
                SetUpActionBar();

                SupportActionBar.Title = string.Empty;
                tvToolbarTitle.Text = Resources.GetString(Resource.String.new_testimonial_activity_str1_new_testimonial);

                TextView txtMembername = FindViewById<TextView>(Resource.Id.tvMemberName);
                rltMemberName = FindViewById<RelativeLayout>(Resource.Id.rltMemberName);
                txtMemberNameValue = FindViewById<TextView>(Resource.Id.tvMemberNameValue);
                TextView txtDate = FindViewById<TextView>(Resource.Id.tvDate);
                edtDate = FindViewById<EditText>(Resource.Id.etDate);
                TextView txtDescription = FindViewById<TextView>(Resource.Id.tvDescription);
                edtDescription = FindViewById<EditText>(Resource.Id.etDescription);
                btnSubmit = FindViewById<Button>(Resource.Id.btnSubmit);
                btnUploadPdf = FindViewById<Button>(Resource.Id.btnUploadPdf);
                rltPdf = FindViewById<RelativeLayout>(Resource.Id.rltPdf);
                txtPdfName = FindViewById<TextView>(Resource.Id.txtPdfName);
                imgPdfDelete = FindViewById<ImageView>(Resource.Id.imgPdfDelete);
                txtMembername.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtMemberNameValue.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtDate.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                edtDate.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtDescription.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                edtDescription.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                btnSubmit.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                tvToolbarTitle.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                txtMemberNameValue.Text = Resources.GetString(Resource.String.news_activity_str13_submit);
                btnUploadPdf.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                txtPdfName.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);

                // Without the extra the form starts blank and submits a new testimonial. The
                // default false covers launches that do not pass it.
                IsEdit = Intent.GetBooleanExtra("IsEdit", false);
                if (IsEdit)
                {
                    // The caller passes the whole testimonial as a JSON string under
                    // "Testimonial". A missing extra makes this throw, and the exception ends up
                    // in the catch below.
                    Testimonial = JsonConvert.DeserializeObject<Testimonial>(Intent.GetStringExtra("Testimonial"));
                    txtMemberNameValue.Text = Testimonial.MemberUserName;
                    // An existing attachment is shown by its file name and the upload button is
                    // hidden, so only one PDF can be attached at a time.
                    if (!string.IsNullOrEmpty(Testimonial.PDFUrl))
                    {
                        txtPdfName.Text = Path.GetFileName(Testimonial.PDFUrl);
                        btnUploadPdf.Visibility = ViewStates.Gone;
                        rltPdf.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        btnUploadPdf.Visibility = ViewStates.Visible;
                        rltPdf.Visibility = ViewStates.Gone;
                    }
                    // Uses the same "MM/dd/yyyy" pattern that BtnSubmit_Click parses with
                    // ParseExact. Any change to this format has to be made in all three places.
                    edtDate.Text = Testimonial.Date.ToString("MM/dd/yyyy");
                    edtDescription.Text = Testimonial.Description;
                    objMemberSelection.Id = Testimonial.MemberUserId;
                    btnSubmit.Text = Resources.GetString(Resource.String.news_activity_str16_save);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, Utility.GetSourceFilePath(), Utility.GetMethodName(), Utility.GetLineNumber(ex));
            }
        }

        /// <summary>
        /// Handlers are added here and removed in OnPause, so each resume adds exactly one
        /// subscription and handlers do not fire more than once after the activity returns from the
        /// background.
        /// </summary>
        protected override void OnResume()
        {
            try
            {
                base.OnResume();

                btnSubmit.Click += BtnSubmit_Click;
                rltMemberName.Click += RltMemberName_Click;
                edtDate.Click += EdtDate_Click;
                btnUploadPdf.Click += BtnUploadPdf_Click;
                imgPdfDelete.Click += ImgPdfDelete_Click;
                rltPdf.Click += RltPdf_Click;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, Utility.GetSourceFilePath(), Utility.GetMethodName(), Utility.GetLineNumber(ex));
            }
        }

        protected override void OnPause()
        {
            try
            {
                base.OnPause();

                btnSubmit.Click -= BtnSubmit_Click;
                rltMemberName.Click -= RltMemberName_Click;
                edtDate.Click -= EdtDate_Click;
                btnUploadPdf.Click -= BtnUploadPdf_Click;
                imgPdfDelete.Click -= ImgPdfDelete_Click;
                rltPdf.Click -= RltPdf_Click;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, Utility.GetSourceFilePath(), Utility.GetMethodName(), Utility.GetLineNumber(ex));
            }
        }

        /// <summary>
        /// Opens a DatePickerFragment. The callback writes the chosen day back in "MM/dd/yyyy"
        /// form, which is the only format submit can parse.
        /// </summary>
        private void EdtDate_Click(object sender, EventArgs e)
        {
            try
            {
                var dateTimeFragment = DatePickerFragment.NewInstance(
                        delegate (DateTime time)
                        {
                            edtDate.Text = time.ToString("MM/dd/yyyy");
                        }, false
                    );
                dateTimeFragment.Show(FragmentManager, DatePickerFragment.TAG);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, Utility.GetSourceFilePath(), Utility.GetMethodName(), Utility.GetLineNumber(ex));
            }
        }

        /// <summary>
        /// Two result channels share this callback: RequestGalleryId (1) returns a JSON Member from
        /// the member picker, and 2 returns the URI of a document chosen in a PDF picker.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            try
            {

                base.OnActivityResult(requestCode, resultCode, data);
                if (requestCode == RequestGalleryId && resultCode == Result.Ok)
                {
                    // A Result.Ok reply is expected to carry "MemberSelection". The displayed name
                    // is refreshed, and the Id is used on submit.
                    objMemberSelection = JsonConvert.DeserializeObject<Member>(data.GetStringExtra("MemberSelection"));
                    txtMemberNameValue.Text = objMemberSelection.Name;
                }
                if (requestCode == 2 && resultCode == Result.Ok)
                {
                    var uri = data.Data;
                    // Resolves the picked URI to a file path. When that yields nothing, a
                    // media-store scheme falls back to the full URI string and any other scheme
                    // falls back to the URI path.
                    filePathPdf = IOUtil.GetPath(this, uri);
                    if (string.IsNullOrEmpty(filePathPdf))
                    {
                        filePathPdf = IOUtil.IsMediaStore(uri.Scheme) ? uri.ToString() : uri.Path;
                    }


                    String _path = Utils.GetPath(this, uri);

                    _pdfPathbytes = Utils.GetByteFromImagePath(filePathPdf);
                    _filename = System.IO.Path.GetFileName(uri.Path) + System.IO.Path.GetExtension(_path);

                    txtPdfName.Text = _filename;

                    // Swapping the button for the named row marks that a PDF is attached.
                    // Isonactivity then makes submit upload this local file.
                    btnUploadPdf.Visibility = ViewStates.Gone;
                    rltPdf.Visibility = ViewStates.Visible;
                    Isonactivity = true;
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, Utility.GetSourceFilePath(), Utility.GetMethodName(), Utility.GetLineNumber(ex));
            }
        }
        /// <summary>
        /// Only request code 1 from PermissionDialog is handled. grantResults[0] is the
        /// read-storage permission because it comes first in PermissionsStorage.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            try
            {
                if (requestCode == 1)
                {
                    if (grantResults[0] == Android.Content.PM.Permission.Granted)
                    {
                        OpenPDF();
                    }
                    else
                    {
                        Toast.MakeText(this,
                           "Please Allow Gallery Permission", ToastLength.Short).Show();
                    }
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, Utility.GetSourceFilePath(), Utility.GetMethodName(), Utility.GetLineNumber(ex));

            }
        }
        /// <summary>
        /// The toolbar's up arrow is routed to OnBackPressed, so it closes the screen with the same
        /// exit animation as the hardware back button.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                int itemId = item.ItemId;
                if (itemId == Android.Resource.Id.Home)
                {
                    OnBackPressed();
                    return true;
                }
                else
                {
                    return base.OnOptionsItemSelected(item);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, Utility.GetSourceFilePath(), Utility.GetMethodName(), Utility.GetLineNumber(ex));
                return base.OnOptionsItemSelected(item);
            }
        }

        /// <summary>
        /// Finish is called after the base handler, and then the exit transition is played.
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                base.OnBackPressed();
                Finish();
                Utils.ExitAnim(this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, Utility.GetSourceFilePath(), Utility.GetMethodName(), Utility.GetLineNumber(ex));
            }
        }
        /// <summary>
        /// A freshly picked file opens locally. Otherwise, in edit mode, the stored attachment
        /// opens in PdfLoadActivity. A new testimonial with no local pick does nothing.
        /// </summary>
        private void RltPdf_Click(object sender, EventArgs e)
        {
            try
            {
                if (Isonactivity)
                {
                   LoadPdf();
                }
                else if (IsEdit)
                {
                    // The viewer gets a fixed server images path prefixed to the stored relative
                    // PDFUrl, with the file name as its title.
                    Intent objIntent = new Intent(this, typeof(PdfLoadActivity));
                    objIntent.PutExtra("Path", "http://api.businessnetwork.example/images/" + Testimonial.PDFUrl);
                    objIntent.PutExtra("Title", Path.GetFileName(Testimonial.PDFUrl));
                    objIntent.PutExtra("IsPdf", true);
                    StartActivity(objIntent);
                    Utils.EnterAnim(this);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, Utility.GetSourceFilePath(), Utility.GetMethodName(), Utility.GetLineNumber(ex));

            }
        }

        /// <summary>
        /// Hands the locally picked PDF to any app that can view it, through a chooser.
        /// </summary>
        private void LoadPdf()
        {
            try
            {
                Android.Net.Uri uri_Path = null;
                Java.IO.File file = new Java.IO.File(filePathPdf);

                if ((int)Android.OS.Build.VERSION.SdkInt >= 24)
                {
                uri_Path = FileProvider.GetUriForFile(this, this.ApplicationContext.PackageName + ".provider", file);
                }
                else
                {
                uri_Path = Android.Net.Uri.FromFile(file);
                }
                var intent = new Intent(Intent.ActionView);
                var extension = MimeTypeMap.GetFileExtensionFromUrl(uri_Path.ToString());
                var mimeType = MimeTypeMap.Singleton.GetMimeTypeFromExtension(extension);

                if (string.IsNullOrEmpty(extension) || mimeType == null)
                {
                    intent.SetDataAndType(uri_Path, "text/*");
                }
                else
                {
                    intent.SetDataAndType(uri_Path, mimeType);
                }
                
                intent.SetFlags(ActivityFlags.NewTask);
                // Without read permission on the content URI, the receiving app could not open a
                // FileProvider URI.
                intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                   this.StartActivity(Intent.CreateChooser(intent, "Choose application:"));

        }

        catch (Exception ex)
    {
        Utility.LogException(ex, Utility.GetSourceFilePath(), Utility.GetMethodName(), Utility.GetLineNumber(ex));

    }
    }

    /// <summary>
    /// Runtime permissions only exist from Marshmallow (API 23) on. Below that the openable PDF
    /// picker starts directly, and newer versions go through the permission check first.
    /// </summary>
    private void BtnUploadPdf_Click(object sender, EventArgs e)
        {
            try {
                if (Build.VERSION.SdkInt < BuildVersionCodes.M)
                {
                    Intent intent = new Intent();
                    intent.SetType("application/pdf");
                    intent.AddCategory(Intent.CategoryOpenable);
                    intent.SetAction(Intent.ActionGetContent);
                    StartActivityForResult(Intent.CreateChooser(intent, "Select File"), 2);
                }
                else
                {
                    PermissionDialog();
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, Utility.GetSourceFilePath(), Utility.GetMethodName(), Utility.GetLineNumber(ex));
            }
        }

        /// <summary>
        /// Opens the member picker with the name currently shown. The chosen member comes back in
        /// OnActivityResult under RequestGalleryId.
        /// </summary>
        private void RltMemberName_Click(object sender, EventArgs e)
        {
            try
            {
                Intent objIntent = new Intent(this, typeof(MemberSelectionActivity));
                objIntent.PutExtra("Membername", txtMemberNameValue.Text.ToString());
                StartActivityForResult(objIntent, RequestGalleryId);
                Utils.EnterAnim(this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, Utility.GetSourceFilePath(), Utility.GetMethodName(), Utility.GetLineNumber(ex));

            }
        }

        /// <summary>
        /// Detaches the PDF. Clearing PDFUrl means a later submit sends the testimonial without its
        /// stored attachment. Resetting Isonactivity stops submit from uploading the local pick.
        /// </summary>
        private void ImgPdfDelete_Click(object sender, EventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(Testimonial.PDFUrl))
                    Testimonial.PDFUrl = string.Empty;
                Isonactivity = false;
                btnUploadPdf.Visibility = ViewStates.Visible;
                rltPdf.Visibility = ViewStates.Gone;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, Utility.GetSourceFilePath(), Utility.GetMethodName(), Utility.GetLineNumber(ex));
            }
        }

        /// <summary>
        /// Checks run in this order: network, then member, then date, then description. Only the
        /// first failure is reported, as a toast, and the method returns before any upload or
        /// service call.
        /// </summary>
        private async void BtnSubmit_Click(object sender, EventArgs e)
        {
            try
            {
                if (!Utils.IsNetworkAvailable)
                {
                    Utils.CustomToast(this, Resources.GetString(Resource.String.no_internet_connection));
                    return;
                }
                if (string.IsNullOrEmpty(objMemberSelection.Id))
                {
                    Utils.ToastMessage(this, string.Format(Resources.GetString(Resource.String.Member_activity_str4_empty_message), Resources.GetString(Resource.String.news_activity_str3_member).ToLower()));
                    return;
                }
                if (string.IsNullOrEmpty(edtDate.Text))
                {
                    Utils.ToastMessage(this, string.Format(Resources.GetString(Resource.String.Member_activity_str4_empty_message), Resources.GetString(Resource.String.news_activity_str17_date).ToLower()));

                    return;
                }
                if (string.IsNullOrEmpty(edtDescription.Text))
                {
                    Utils.ToastMessage(this, string.Format(Resources.GetString(Resource.String.Member_activity_str4_empty_message), Resources.GetString(Resource.String.news_activity_str21_description).ToLower()));

                    return;
                }
                // A local PDF is uploaded before the testimonial is saved, so the URL the server
                // returns can be stored in PDFUrl.
                if (Isonactivity)
                {
                    try
                    {
                        var objModel = new UploadMedia();
                        objModel.DirToSave = "Pdf";
                        objModel.FileEx = System.IO.Path.GetExtension(filePathPdf);
                        // The file is sent as a Base64 string together with its extension and the
                        // "Pdf" target folder.
                        var pdfString = Utils.GetStringFromImage(filePathPdf);
                        objModel.Base64 = pdfString;
                        using (var objUploadMedia = new UploadMediaService())
                        {
                            // This indicator is not dismissed after a successful upload. It stays
                            // up through the testimonial call and is closed after that call.
                            LoadingIndicator.Instance.Show(this, Resources.GetString(Resource.String.common_dialog_progress_loading_message1_loading));
                            var objJResponse = await objUploadMedia.UploadMedia(objModel);
                            if (objJResponse != null)
                            {
                                if (objJResponse.Status == StatusType.Success && objJResponse.Result != null)
                                {
                                    // The response Result is deserialised into
                                    // UploadMediaResponse, and its U value becomes the PDF URL
                                    // used below.
                                    var objResponse = objJResponse.Result.ToString().Deserialize<UploadMediaResponse>();
                                    pdfResponceUrl = objResponse.U;
                                }
                                else
                                    Utils.CustomToast(this, objJResponse.ErrorMessage);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // An upload exception dismisses the indicator and is logged. The method
                        // then still goes on to send the testimonial.
                        LoadingIndicator.Instance.Dismiss();
                        Utility.LogException(ex, Utility.GetSourceFilePath(), Utility.GetMethodName(), Utility.GetLineNumber(ex));
                    }
                }

                if (IsEdit)
                    Testimonial.TestimonialId = Testimonial.TestimonialId;


                // The form values are copied into the Testimonial. ParseExact accepts only the
                // "MM/dd/yyyy" text that the date picker or the edit prefill wrote.
                Testimonial.MemberUserId = objMemberSelection.Id;
                Testimonial.Date = DateTime.ParseExact((edtDate.Text), "MM/dd/yyyy", null);
                Testimonial.Description = edtDescription.Text;
                // Without a fresh upload URL, PDFUrl keeps whatever it already holds, which is
                // either the stored attachment or the empty string left by ImgPdfDelete_Click.
                if(!string.IsNullOrEmpty(pdfResponceUrl))
                    Testimonial.PDFUrl = pdfResponceUrl;

                try
                {
                    using (var objTestimonial = new TestimonialService())
                    {
                        // When an upload ran, its indicator is already showing, so it is only
                        // shown here in the no-upload case. This avoids stacking two indicators.
                        if (!Isonactivity) { 
                            LoadingIndicator.Instance.Show(this, Resources.GetString(Resource.String.common_dialog_progress_loading_message1_loading));
                        }
                        var objJResponse = await objTestimonial.Testimonial(Testimonial);
                        LoadingIndicator.Instance.Dismiss();
                        if (objJResponse != null)
                        {
                            // The success message depends on IsEdit. On success the screen closes,
                            // and on failure the server's ErrorMessage is shown and the form stays
                            // open.
                            if (objJResponse.Status == StatusType.Success)
                            {
                                if(IsEdit)
                                    Utils.CustomToast(this, Resources.GetString(Resource.String.new_testimonial_activity_str5_testimonial_updated_successfully ));
                                else
                                    Utils.CustomToast(this, Resources.GetString(Resource.String.new_testimonial_activity_str4_testimonial_added_successfully));
                                OnBackPressed();

                            }
                            else
                                Utils.CustomToast(this, objJResponse.ErrorMessage);
                        }
                    }
                }
                catch (Exception ex)
                {
                    LoadingIndicator.Instance.Dismiss();
                    Utility.LogException(ex, Utility.GetSourceFilePath(), Utility.GetMethodName(), Utility.GetLineNumber(ex));
                }

            }
            catch (Exception ex)
            {
                Utility.LogException(ex, Utility.GetSourceFilePath(), Utility.GetMethodName(), Utility.GetLineNumber(ex));
            }
        }

        /// <summary>
        /// Only read-storage is checked. If it is granted the picker opens at once. Otherwise both
        /// permissions are requested with code 1, and the reply comes back in
        /// OnRequestPermissionsResult.
        /// </summary>
        private void PermissionDialog()
        {
            if ((int)CheckSelfPermission(Android.Manifest.Permission.ReadExternalStorage) == (int)Android.Content.PM.Permission.Granted)
            {

                OpenPDF();
            }
            else
            {

                RequestPermissions(PermissionsStorage, 1);
            }
        }

        /// <summary>
        /// Starts a GET_CONTENT picker limited to PDFs. Its result comes back in OnActivityResult
        /// with request code 2.
        /// </summary>
        public void OpenPDF()
        {
            try
            {
                Intent objIntent = new Intent(Intent.ActionGetContent);
                objIntent.SetType("application/pdf");
                StartActivityForResult(objIntent, 2);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, Utility.GetSourceFilePath(), Utility.GetMethodName(), Utility.GetLineNumber(ex));
            }
        }

        /// <summary>
        /// Colours the toolbar from Utils, installs it as the support action bar, and turns on the
        /// back-arrow home button that OnOptionsItemSelected handles.
        /// </summary>
        private void SetUpActionBar()
        {
            try
            {
                toolbar.SetBackgroundColor(Utils.TopNavBackgroundColor);
                toolbar.SetTitleTextColor(Utils.TopNavBarForegroundColor);
                SetSupportActionBar(toolbar);

                SupportActionBar.SetHomeButtonEnabled(true);
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.Back);

                // Runs after SetSupportActionBar and after the home-button settings, so it works
                // on the toolbar in its final state.
                Utils.EditToolbar(toolbar, this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, Utility.GetSourceFilePath(), Utility.GetMethodName(), Utility.GetLineNumber(ex));
            }
        }
    }
}
