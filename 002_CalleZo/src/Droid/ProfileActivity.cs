/*
 * This is the Android screen where the signed-in user edits their profile. OnCreate binds and
 * styles the views, init copies Settings.User into the form, and LoadApi fetches a fresh profile
 * from UserProfileService and runs init again. Addresses come first from the local SQL table and
 * then from the server through GetAddress. Profile and cover images go through a chain: chooser
 * dialog, runtime permission, camera or gallery, the CropImage activity, then an upload. The
 * upload's URL is held in a field until SaveProfile sends the whole form. The flags
 * UserPhotoClicked and CoverPhotoClicked decide which branch each permission and activity result
 * takes, and IsUploaded makes back and save wait on an elevator-speech video upload.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Media;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.Content;
using Android.Support.V4.View;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Views.InputMethods;
using Square.Picasso;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace CalleZo.Droid
{
    /// <summary>
    /// The activity is locked to portrait, so turning the device does not recreate it and reset the
    /// form state held in the fields below.
    /// </summary>
    [Activity(ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/AppTheme")]
    public class ProfileActivity : BaseActivity
    {
        #region Variables
        Android.Support.V7.Widget.Toolbar toolbar;
        TextView txtTitleToolbar;
        LinearLayout lnrLoader;
        /// <summary>
        /// This and the next two fields are static, so every instance of this activity shares them.
        /// </summary>
        public static Java.IO.File _file1;
        public static Java.IO.File _dir { get; set; }
        public static Java.IO.File mediaStorageDir { get; set; }
        /// <summary>
        /// Both permission requests pass this whole array, so grantResults lines up with it by
        /// index. Index 0 is the camera result and index 1 is the read-storage result, and
        /// OnRequestPermissionsResult reads those indexes.
        /// </summary>
        readonly string[] PermissionsStorage = { Android.Manifest.Permission.Camera, Android.Manifest.Permission.ReadExternalStorage, Android.Manifest.Permission.WriteExternalStorage };
        LinearLayout lnrEdit;
        ImageView imgBg;
        ImageView imgUser, imgEditProfile;
        /// <summary>
        /// This is a snapshot of Settings.User taken in init. It is only used to decide whether the
        /// form is filled and to read the image URLs and email.
        /// </summary>
        Users currentUserAccount;
        EditText edtTxtUserName, edtBusinessName, edtTxtEmailId, edtTxtPhoneNum, edtTxtWebsite, edtProfession, edtAboutBusiness, edtAboutMe, edtGoals, edtAccomplishments, edtCircle, edtKeywords;
        TextView txtViewUserNameIcon, txtViewCompanyNameIcon, txtViewEmailIdIcon, txtViewLinkedlnIdIcon, txtViewFacebookIdIcon, txtViewTwitterIdIcon, txtViewGoogleIdIcon, txtViewPhoneNumIcon, txtViewWebsiteIcon, txtLinkedlnId, txtFacebookId, txtGoogleId, txtTwitterId, txtLblGeneral, txtLblContactInfo, txtLblAccount;
        TextView txtProfession, txtAboutBusiness, txtOtherInformation, txtAboutMe, txtGoals, txtAccomplishments, txtCircle, txtKeywords, txtCharactersAboutBusiness, txtCharactersAboutMe, txtCharactersGoals, txtCharactersAccomplishments, txtCharactersCircle, txtCharactersKeywords;
        TextView txtElevatorSpeechIcon, txtElevatorSpeech, txtAddVideo, txtFileName, txtView_addressIcon, txt_address;
        RelativeLayout relAddedVideo, rlt_Address;
        ImageView imgClose;
        ProgressBar progressVideo, progressBarUploadVideo,progressBarAddress;
        /// <summary>
        /// Request codes for RequestPermissions, matched in OnRequestPermissionsResult. They are
        /// separate from the activity request codes 1 to 7, PIC_CROP and requestsearchapi used with
        /// StartActivityForResult.
        /// </summary>
        const int RequestCameraId = 0;
        const int RequestReadExtId = 1;
        /// <summary>
        /// These say which picker flow is active. ImgEditProfile_Click and LnrEdit_Click set one of
        /// them, PermissionDialog and OnRequestPermissionsResult branch on them, and
        /// OnActivityResult clears both at its end. When both are false, the storage permission
        /// path opens the video chooser instead.
        /// </summary>
        bool CoverPhotoClicked, UserPhotoClicked;
        /// <summary>
        /// These hold full paths of camera output files. TakePhotoForCover and TakePhotoForProfile
        /// set them, and OnActivityResult overwrites them with just the file name taken from the
        /// same file.
        /// </summary>
        string _filename = string.Empty;
        string _filenameprofile = string.Empty;
        LinearLayout lytMain;
        Java.IO.File sendFile;
        public Android.Net.Uri uri;
        byte[] bytes;
        /// <summary>
        /// These hold the strings Utils.GetStringFromImage returns for the chosen profile image,
        /// cover image and video. Each is sent as UploadMedia.Base64.
        /// </summary>
        private string strImage;
        private string strImageCover;
        /// <summary>
        /// userImageUrl and coverImageUrl stay empty until an upload succeeds in OnActivityResult.
        /// SaveProfile overwrites ProfileUrl or BannerUrl only when the matching field is
        /// non-empty.
        /// </summary>
        string userImageUrl, coverImageUrl, strVideo;
		RelativeLayout relBg;
        /// <summary>
        /// Set from a successful video upload and cleared by ImgEditProfile_Click. SaveProfile
        /// writes this value to ElevatorSpeech.
        /// </summary>
        string videoUrl = string.Empty;
        /// <summary>
        /// Request code passed by performCrop to the system crop activity.
        /// </summary>
        int PIC_CROP = 12;
        /// <summary>
        /// During a video upload, IsClickable is false so TxtAddVideo_Click ignores taps, and
        /// IsUploaded is true so back and save show a confirmation alert. IsBackPress tells
        /// UploadVideoClick whether that alert came from back (finish) or from save (save now).
        /// </summary>
        bool IsUploaded, IsClickable = true, IsBackPress;
        /// <summary>
        /// These are the target files given to the camera as ExtraOutput. When the camera returns
        /// with request codes 5 and 3, OnActivityResult reads them back to find the captured image.
        /// </summary>
        Java.IO.File photo, photoprofile;
        /// <summary>
        /// Only the first address is shown or passed on for editing. SetAddress and GetAddress both
        /// replace this list, OnResume reloads it from the local table, and Rlt_Address_Click
        /// serializes its first element.
        /// </summary>
        List<AddressModel> addresses;
		/// <summary>
		/// Request code whose result OnActivityResult reads with PlaceAutocomplete.GetPlace.
		/// </summary>
		int requestsearchapi = 1100;
        #endregion

        #region Events

        /// <summary>
        /// The order is fixed. Every view must be found before init writes into it, SetUpActionBar
        /// needs toolbar and txtTitleToolbar, and LoadApi runs last so its async refresh can call
        /// init on views that already exist. An exception at any step skips everything after it and
        /// is only logged.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);

                // Create your application here
                SetContentView(Resource.Layout.ProfilePageLayout);

                //Get Values From Layout file.
                toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
                // txtTitleToolbar shows the screen title, because SetUpActionBar empties the
                // support action bar's own title.
                txtTitleToolbar = FindViewById<TextView>(Resource.Id.toolbar_title);
                // This is the loader layout from ProfilePageLayout. None of the code below changes
                // its state.
                lnrLoader = FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                imgBg = FindViewById<ImageView>(Resource.Id.imgBgProfile);
                lnrEdit = FindViewById<LinearLayout>(Resource.Id.lnr_edit);
                // This header view is kept only in a local variable; further down, after
                // SetUpActionBar, it just gets the medium typeface.
                var txt = FindViewById<TextView>(Resource.Id.linearTitleTextView);
                imgUser = FindViewById<ImageView>(Resource.Id.imgUser);
                imgEditProfile = FindViewById<ImageView>(Resource.Id.imgEditProfile);
                edtTxtUserName = FindViewById<EditText>(Resource.Id.edtTxtUserName);
                lytMain = FindViewById<LinearLayout>(Resource.Id.lytMain);
                // Each icon label follows the same pattern: the FontAwesome typeface from
                // FontFactory, then text from Strings.GetString under a key. The font has to be
                // set for the text to render as the intended icon, so a new icon label needs both
                // lines.
                txtViewUserNameIcon = FindViewById<TextView>(Resource.Id.txtViewUserNameIcon);
												txtViewUserNameIcon.SetTypeface(FontFactory.GetFontAwesome(this), TypefaceStyle.Normal);
                txtViewUserNameIcon.Text = Strings.GetString("User");

                // Each section pairs an EditText, an icon TextView and, for the long fields, a
                // counter TextView. The TextChanged handlers attached in OnResume keep that
                // counter up to date.
                edtBusinessName = FindViewById<EditText>(Resource.Id.edtBusinessName);
                txtViewCompanyNameIcon = FindViewById<TextView>(Resource.Id.txtViewCompanyNameIcon);
												txtViewCompanyNameIcon.SetTypeface(FontFactory.GetFontAwesome(this), TypefaceStyle.Normal);
                txtViewCompanyNameIcon.Text = Strings.GetString("Company");
                edtProfession = FindViewById<EditText>(Resource.Id.edtProfession);
                txtProfession = FindViewById<TextView>(Resource.Id.txtProfession);
												txtProfession.SetTypeface(FontFactory.GetFontAwesome(this), TypefaceStyle.Normal);
				txtProfession.Text = Strings.GetString("Position");

                // The cast to TextView on the next line changes nothing at run time, because
                // EditText derives from TextView and SetTypeface is declared there.
                edtAboutBusiness = FindViewById<EditText>(Resource.Id.edtAboutBusiness);
								((TextView)edtAboutBusiness).SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);
                txtAboutBusiness = FindViewById<TextView>(Resource.Id.txtAboutBusiness);
				txtAboutBusiness.SetTypeface(FontFactory.GetFontAwesome(this), TypefaceStyle.Normal);
				txtAboutBusiness.Text = Strings.GetString("AboutBussiness");
                // Counter label for the about-business text. init and EdtAboutBusiness_TextChanged
                // fill it as "count/500".
                txtCharactersAboutBusiness = FindViewById<TextView>(Resource.Id.txtCharactersAboutBusiness);
								txtCharactersAboutBusiness.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);

                // This section heading uses the medium weight, like the other section labels
                // below.
                txtOtherInformation = FindViewById<TextView>(Resource.Id.txtOtherInformation);
								txtOtherInformation.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                txtAboutMe = FindViewById<TextView>(Resource.Id.txtAboutMe);
								txtAboutMe.SetTypeface(FontFactory.GetFontAwesome(this), TypefaceStyle.Normal);
				// This reuses the "AboutBussiness" key, so the about-me icon shows the same text
				// as the about-business icon.
				txtAboutMe.Text = Strings.GetString("AboutBussiness");
                edtAboutMe = FindViewById<EditText>(Resource.Id.edtAboutMe);
				((TextView)edtAboutMe).SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);
                txtCharactersAboutMe = FindViewById<TextView>(Resource.Id.txtCharactersAboutMe);
								txtCharactersAboutMe.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);

                txtGoals = FindViewById<TextView>(Resource.Id.txtGoals);
								txtGoals.SetTypeface(FontFactory.GetFontAwesome(this), TypefaceStyle.Normal);
				txtGoals.Text = Strings.GetString("Goals");
                edtGoals = FindViewById<EditText>(Resource.Id.edtGoals);
								((TextView)edtGoals).SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);
                txtCharactersGoals = FindViewById<TextView>(Resource.Id.txtCharactersGoals);
				txtCharactersGoals.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);

                txtAccomplishments = FindViewById<TextView>(Resource.Id.txtAccomplishments);
				txtAccomplishments.SetTypeface(FontFactory.GetFontAwesome(this), TypefaceStyle.Normal);
				txtAccomplishments.Text = Strings.GetString("Trophy");
                edtAccomplishments = FindViewById<EditText>(Resource.Id.edtAccomplishments);
								((TextView)edtAccomplishments).SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);
                txtCharactersAccomplishments = FindViewById<TextView>(Resource.Id.txtCharactersAccomplishments);
								txtCharactersAccomplishments.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);

                // The circle and keywords sections below repeat the same triple of icon, editor
                // and counter. Their counters use a limit of 250.
                txtCircle = FindViewById<TextView>(Resource.Id.txtCircle);
				txtCircle.SetTypeface(FontFactory.GetFontAwesome(this), TypefaceStyle.Normal);
				txtCircle.Text = Strings.GetString("Circle");
                edtCircle = FindViewById<EditText>(Resource.Id.edtCircle);
				((TextView)edtCircle).SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);
                txtCharactersCircle = FindViewById<TextView>(Resource.Id.txtCharactersCircle);
				txtCharactersCircle.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);

                txtKeywords = FindViewById<TextView>(Resource.Id.txtKeywords);
								txtKeywords.SetTypeface(FontFactory.GetFontAwesome(this), TypefaceStyle.Normal);
				txtKeywords.Text = Strings.GetString("Key");
                edtKeywords = FindViewById<EditText>(Resource.Id.edtKeywords);
				((TextView)edtKeywords).SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);
                txtCharactersKeywords = FindViewById<TextView>(Resource.Id.txtCharactersKeywords);
				txtCharactersKeywords.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);

                // The contact section starts here. The email icon is recoloured in init when the
                // stored account has an email.
                edtTxtEmailId = FindViewById<EditText>(Resource.Id.edtTxtEmailId);
                txtViewEmailIdIcon = FindViewById<TextView>(Resource.Id.txtViewEmailIdIcon);
				txtViewEmailIdIcon.SetTypeface(FontFactory.GetFontAwesome(this), TypefaceStyle.Normal);
                txtViewEmailIdIcon.Text = Strings.GetString("Email");

                // The four social-ID rows are plain TextViews rather than editors. They get click
                // handlers in OnResume, and their values are not part of what SaveProfile sends.
                txtLinkedlnId = FindViewById<TextView>(Resource.Id.txtLinkedlnId);
                txtViewLinkedlnIdIcon = FindViewById<TextView>(Resource.Id.txtViewLinkedlnIdIcon);
				txtViewLinkedlnIdIcon.SetTypeface(FontFactory.GetFontAwesome(this), TypefaceStyle.Normal);
                txtViewLinkedlnIdIcon.Text = Strings.GetString("LinkedIn");
                txtFacebookId = FindViewById<TextView>(Resource.Id.txtFacebookId);
                txtViewFacebookIdIcon = FindViewById<TextView>(Resource.Id.txtViewFacebookIdIcon);
				txtViewFacebookIdIcon.SetTypeface(FontFactory.GetFontAwesome(this), TypefaceStyle.Normal);
                txtViewFacebookIdIcon.Text = Strings.GetString("Facebook");

                txtTwitterId = FindViewById<TextView>(Resource.Id.txtTwitterId);
                txtViewTwitterIdIcon = FindViewById<TextView>(Resource.Id.txtViewTwitterIdIcon);
								txtViewTwitterIdIcon.SetTypeface(FontFactory.GetFontAwesome(this), TypefaceStyle.Normal);
                txtViewTwitterIdIcon.Text = Strings.GetString("Twitter");
                txtGoogleId = FindViewById<TextView>(Resource.Id.txtGoogleId);
                txtViewGoogleIdIcon = FindViewById<TextView>(Resource.Id.txtViewGoogleIdIcon);
								txtViewGoogleIdIcon.SetTypeface(FontFactory.GetFontAwesome(this), TypefaceStyle.Normal);
                txtViewGoogleIdIcon.Text = Strings.GetString("GooglePlus");

                edtTxtPhoneNum = FindViewById<EditText>(Resource.Id.edtTxtPhoneNum);
                txtViewPhoneNumIcon = FindViewById<TextView>(Resource.Id.txtViewPhoneNumIcon);
				txtViewPhoneNumIcon.SetTypeface(FontFactory.GetFontAwesome(this), TypefaceStyle.Normal);
				txtViewPhoneNumIcon.Text = Strings.GetString("Phone");
                edtTxtWebsite = FindViewById<EditText>(Resource.Id.edtTxtWebsite);
                txtViewWebsiteIcon = FindViewById<TextView>(Resource.Id.txtViewWebsiteIcon);
								txtViewWebsiteIcon.SetTypeface(FontFactory.GetFontAwesome(this), TypefaceStyle.Normal);
                txtViewWebsiteIcon.Text = Strings.GetString("Website");
                txtLblAccount = FindViewById<TextView>(Resource.Id.txtLblAccount);
                txtLblContactInfo = FindViewById<TextView>(Resource.Id.txtLblContactInfo);
                txtLblGeneral = FindViewById<TextView>(Resource.Id.txtLblGeneral);
                relBg = FindViewById<RelativeLayout>(Resource.Id.relBgImage);

                // Elevator-speech video section. txtAddVideo starts a pick, relAddedVideo shows an
                // uploaded video with imgClose to hide it, and progressVideo is the filled bar
                // shown after success.
                txtElevatorSpeechIcon = FindViewById<TextView>(Resource.Id.txtElevatorSpeechIcon);
				txtElevatorSpeechIcon.SetTypeface(FontFactory.GetFontAwesome(this), TypefaceStyle.Normal);
				txtElevatorSpeechIcon.Text = Strings.GetString("Play");
                txtElevatorSpeech = FindViewById<TextView>(Resource.Id.txtElevatorSpeech);
				txtElevatorSpeech.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);
                txtAddVideo = FindViewById<TextView>(Resource.Id.txtAddVideo);
								txtAddVideo.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);
                txtFileName = FindViewById<TextView>(Resource.Id.txtFileName);
				txtFileName.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);


                // Tapping this address row opens AddAddressActivity with the first stored address.
                // txt_address shows either the joined address or a grey hint.
                rlt_Address = FindViewById<RelativeLayout>(Resource.Id.rlt_address);
                txtView_addressIcon = FindViewById<TextView>(Resource.Id.txtView_address);
				txtView_addressIcon.SetTypeface(FontFactory.GetFontAwesome(this), TypefaceStyle.Normal);
				txtView_addressIcon.Text = Strings.GetString("Location");

                txt_address = FindViewById<TextView>(Resource.Id.txt_address);
				txt_address.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);

                // The multiply filter tints the indeterminate spinner with the top-bar colour. The
                // spinner starts hidden, and GetAddress shows it only when no address is stored
                // locally.
                progressBarAddress = FindViewById<ProgressBar>(Resource.Id.progressAddress);
                progressBarAddress.IndeterminateDrawable.SetColorFilter(Utils.TopNavBackgroundColor, PorterDuff.Mode.Multiply);
				progressBarAddress.Visibility = ViewStates.Gone;

                relAddedVideo = FindViewById<RelativeLayout>(Resource.Id.relAddedVideo);
                imgClose = FindViewById<ImageView>(Resource.Id.imgClose);
                progressVideo = FindViewById<ProgressBar>(Resource.Id.progressVideo);
                // Spinner shown only while a video upload is waiting on the server, tinted the
                // same way as the address spinner.
                progressBarUploadVideo = FindViewById<ProgressBar>(Resource.Id.progressBarUploadVideo);
                progressBarUploadVideo.IndeterminateDrawable.SetColorFilter(Utils.TopNavBackgroundColor, PorterDuff.Mode.Multiply);
				progressBarUploadVideo.Visibility = ViewStates.Gone;


                // Every editable field and social-ID text uses the light typeface. The section
                // labels that follow use medium.
                edtTxtUserName.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);
                edtBusinessName.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);
                edtProfession.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);
                edtTxtPhoneNum.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);
                edtTxtEmailId.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);
                edtTxtWebsite.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);

                txtLinkedlnId.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);
                txtFacebookId.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);
                txtTwitterId.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);
                txtGoogleId.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);


                txtLblAccount.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                txtLblContactInfo.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                txtLblGeneral.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);

                // init needs all views found above. SetUpActionBar must come after it, before the
                // options menu is built, because it installs the toolbar as the support action
                // bar.
                init();
                // Set up Toolbar
                SetUpActionBar();
                txtTitleToolbar.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                txt.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                var builder = new StrictMode.VmPolicy.Builder();
                StrictMode.SetVmPolicy(builder.Build());
                // LoadApi is async void and is not awaited, so OnCreate returns before the server
                // profile arrives. The form first shows the cached Settings.User, and init refills
                // it when the response comes back.
                LoadApi();

            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// init fills the form from Settings.User and does nothing when there is no stored user. It
        /// runs from OnCreate and again after LoadApi replaces Settings.User, so it must be safe to
        /// run twice. It sets values and visibilities directly and attaches no handlers.
        /// </summary>
        void init()
        {
            try
            {
                currentUserAccount = Settings.User;
                if (currentUserAccount != null)
                {
                    edtTxtUserName.Text = Settings.User.Name;
                    edtBusinessName.Text = Settings.User.CompanyName;
                    edtProfession.Text = Settings.User.Profession;
                    edtAboutBusiness.Text = Settings.User.AboutBusiness;
                    // Shows the current length against a 500 limit. For example, a 42-character
                    // text gives "42/500". This line only displays the count; the code here
                    // enforces no limit. It also runs before the TextChanged handlers are attached
                    // in OnResume, so it has to be set by hand.
                    txtCharactersAboutBusiness.Text = string.Format("{0}/500", edtAboutBusiness.Text.Length.ToString());

                    // A non-empty ElevatorSpeech means a video is already stored. In that case the
                    // add prompt is swapped for the uploaded-video row with a full progress bar.
                    // Otherwise the add prompt is shown again, which also resets the view when
                    // init runs a second time.
                    if (!string.IsNullOrEmpty(Settings.User.ElevatorSpeech))
                    {
                        txtAddVideo.Visibility = ViewStates.Gone;
                        relAddedVideo.Visibility = ViewStates.Visible;
                        txtFileName.Text = Resources.GetString(Resource.String.lbl_solvetra_video_upload_success);
                        progressVideo.Visibility = ViewStates.Visible;
                        progressVideo.Progress = 100;
                    }
                    else
                    {
                        txtAddVideo.Visibility = ViewStates.Visible;
                        relAddedVideo.Visibility = ViewStates.Gone;
                    }
                    edtTxtPhoneNum.Text = Settings.User.PhoneNumber;
                    // The null-conditional keeps a missing email from throwing. A non-empty email
                    // is then lowercased again in the check below, which also colours the email
                    // icon.
                    edtTxtEmailId.Text = Settings.User.Email?.ToLower();
                    edtTxtWebsite.Text = Settings.User.Website;
                    if (!string.IsNullOrEmpty(currentUserAccount.Email))
                    {
                        edtTxtEmailId.Text = currentUserAccount.Email.ToLower();
                        txtViewEmailIdIcon.SetTextColor(Utils.TopNavBackgroundColor);
                    }
                    edtAboutMe.Text = Settings.User.AboutMe;
                    txtCharactersAboutMe.Text = string.Format("{0}/500", edtAboutMe.Text.Length.ToString());

                    edtGoals.Text = Settings.User.Goals;
                    txtCharactersGoals.Text = string.Format("{0}/250", edtGoals.Text.Length.ToString());

                    edtAccomplishments.Text = Settings.User.Accomplishments;
                    txtCharactersAccomplishments.Text = string.Format("{0}/250", edtAccomplishments.Text.Length.ToString());

                    edtCircle.Text = Settings.User.Circle;
                    txtCharactersCircle.Text = string.Format("{0}/250", edtCircle.Text.Length.ToString());

                    edtKeywords.Text = Settings.User.Keywords;
                    txtCharactersKeywords.Text = string.Format("{0}/250", edtKeywords.Text.Length.ToString());


                    // The banner takes the full screen width with a height of width divided by
                    // 1.77, close to the 16:9 aspect the cover crop asks for. For example, a width
                    // of 1080 gives (int)(1080 / 1.77) = 610 pixels.
                    DisplayMetrics displaymetrics = Resources.DisplayMetrics;
                    int width = displaymetrics.WidthPixels;
                    int height = displaymetrics.HeightPixels;

                    var param = (RelativeLayout.LayoutParams)imgBg.LayoutParameters;
                    param.Width = width;
                    param.Height = (int)((width) / 1.77f);
                    imgBg.LayoutParameters = param;

                    // The banner's parent is set to width -1 (match parent) and made taller than
                    // the image by the tabHeight dimension passed through Utils.PixelsToDpFloat.
                    // It uses the same width / 1.77 base so the two heights stay in step.
                    var param2 = (LinearLayout.LayoutParams)relBg.LayoutParameters;
                    param2.Width = -1;
                    param2.Height = (int)((width) / 1.77f + Utils.PixelsToDpFloat(Resources.GetDimension(Resource.Dimension.tabHeight)));
                    relBg.LayoutParameters = param2;

                    // With no stored profile image, the default avatar drawable is shown. The same
                    // drawable is also passed to SetRemoteImage for the remote case.
                    if (!string.IsNullOrEmpty(currentUserAccount.LocalProfileUrl))
                    {
                        Utils.SetRemoteImage(imgUser, currentUserAccount.LocalProfileUrl, true, false, ContextCompat.GetDrawable(this, Resource.Drawable.avatar_default_icon), 150);
                    }
                    else
                    {
                        imgUser.SetImageResource(Resource.Drawable.avatar_default_icon);
                    }
                    // The banner URL gets the computed size as query parameters. For the 1080-wide
                    // example it becomes LocalBannerUrl + "?w=1080&h=610".
                    if (!string.IsNullOrEmpty(currentUserAccount.LocalBannerUrl))
                    {
                        Utils.SetRemoteImage(imgBg, currentUserAccount.LocalBannerUrl + "?w=" + param.Width.ToString() + "&h=" + param.Height.ToString(), sixDp: 0, drawable: this.Resources.GetDrawable(Resource.Drawable.personal_setting_banner_default_img));
                    }
                    else
                    {
                        imgBg.SetImageResource(Resource.Drawable.personal_setting_banner_default_img);
                    }
                    // SetAddress reads the local address table, so the address line is filled even
                    // before GetAddress reaches the server.
                    SetAddress();
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// SetAddress shows the first address from the local SQL table, or a grey hint when the
        /// table is empty. It always reloads the table, even when GetAddress has just put a fresh
        /// list in addresses, so the text comes from local storage.
        /// </summary>
        private void SetAddress()
        {
            try
            {
                addresses = SQLClient<AddressModel>.Instance.GetAll();
                if (addresses.Count > 0)
                {
                    // Parts are joined with ", " in the order Address1, Address2, City, ZipCode. A
                    // zip code of 0 counts as absent. For example, Address1 "12 Main St", City
                    // "Springfield" and ZipCode 12345 give "12 Main St, Springfield, 12345".
                    AddressModel objAddress = addresses.FirstOrDefault();
                    string address = string.Empty;
                    if (!string.IsNullOrEmpty(objAddress.Address1))
                    {
                        address = objAddress.Address1;
                    }
                    if (!string.IsNullOrEmpty(objAddress.Address2))
                    {
                        address += string.IsNullOrEmpty(address) ? "" : ", " + objAddress.Address2;
                    }
                    if (!string.IsNullOrEmpty(objAddress.City))
                    {
                        address += string.IsNullOrEmpty(address) ? "" : ", " + objAddress.City;
                    }
                    if (objAddress.ZipCode != 0)
                    {
                        address += string.IsNullOrEmpty(address) ? "" : ", " + objAddress.ZipCode.ToString();
                    }
                    txt_address.Text = address;
                    txt_address.SetTextColor(Android.Graphics.Color.Black);
                }
                else
                {
                    // The hint uses the fixed colour #b9c6cf instead of black, to mark that no
                    // address is set.
                    txt_address.Text = Resources.GetString(Resource.String.lb_address_hint);
                    txt_address.SetTextColor(Android.Graphics.Color.ParseColor("#b9c6cf"));

                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Handlers are attached here and detached in OnPause as matching pairs, so each resume
        /// adds each handler only once. Any handler added here must also be removed there. The
        /// address list is reloaded on every resume, so returning from AddAddressActivity picks up
        /// local changes before the server is asked.
        /// </summary>
        protected override void OnResume()
        {
            try
            {
                base.OnResume();
                lnrEdit.Click += LnrEdit_Click;
                imgEditProfile.Click += ImgEditProfile_Click;
                txtLinkedlnId.Click += txtLinkedlnId_Click;
                txtFacebookId.Click += txtFBId_Click;
                txtTwitterId.Click += txtTwitterId_Click;
                txtGoogleId.Click += txtGoogleId_Click;
                edtAboutBusiness.TextChanged += EdtAboutBusiness_TextChanged;
                edtAboutMe.TextChanged += EdtAboutMe_TextChanged;
                edtGoals.TextChanged += EdtGoals_TextChanged;
                edtAccomplishments.TextChanged += EdtAccomplishments_TextChanged;
                edtCircle.TextChanged += EdtCircle_TextChanged;
                edtKeywords.TextChanged += EdtKeywords_TextChanged;
                txtAddVideo.Click += TxtAddVideo_Click;
                imgClose.Click += ImgClose_Click;
                rlt_Address.Click += Rlt_Address_Click;

                addresses = SQLClient<AddressModel>.Instance.GetAll();
                // GetAddress is not awaited, so OnResume returns at once and the server addresses
                // arrive later.
                GetAddress();
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// GetAddress shows the spinner only when nothing is cached locally, asks
        /// UserProfileService for the addresses, and renders them if the reply is non-null. A null
        /// reply keeps the current list.
        /// </summary>
        async Task GetAddress()
        {
            try
            {
                if(addresses.Count == 0)
                {
                    progressBarAddress.Visibility = ViewStates.Visible;
                }
                using (var objProfileService = new UserProfileService())
                {
                    var response = await objProfileService.GetAddresses();
                    // The { } property pattern matches any non-null response and binds it to
                    // objAddress in one step.
                    if (response is { } objAddress)
                    {
                        addresses = objAddress;
                        SetAddress();
                    }
                }
                // The spinner is hidden five seconds after the request finishes, not when the
                // response comes back. On an exception it is hidden at once in the catch below.
                await System.Threading.Tasks.Task.Delay(5000);
                progressBarAddress.Visibility = ViewStates.Gone;
            }catch(Exception ex)
            {
                progressBarAddress.Visibility = ViewStates.Gone;
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Rlt_Address_Click passes the first address to AddAddressActivity as JSON in the
        /// "AddressData" extra. With an empty list, FirstOrDefault returns null, which Json.NET
        /// serializes as the text "null".
        /// </summary>
        private void Rlt_Address_Click(object sender, EventArgs e)
        {
            try
            {
                var Intent = new Intent(this, typeof(AddAddressActivity));
                Intent.PutExtra("AddressData", Newtonsoft.Json.JsonConvert.SerializeObject(addresses.FirstOrDefault()));
                StartActivity(Intent);
            }
            catch (Exception ex) { Utility.LogException(ex); }
        }

        /// <summary>
        /// Undoes each subscription made in OnResume, so a paused activity does not react to clicks
        /// or text changes.
        /// </summary>
        protected override void OnPause()
        {
            try
            {
                base.OnPause();
                lnrEdit.Click -= LnrEdit_Click;
                imgEditProfile.Click -= ImgEditProfile_Click;
                txtLinkedlnId.Click -= txtLinkedlnId_Click;
                txtFacebookId.Click -= txtFBId_Click;
                txtTwitterId.Click -= txtTwitterId_Click;
                txtGoogleId.Click -= txtGoogleId_Click;
                edtAboutBusiness.TextChanged -= EdtAboutBusiness_TextChanged;
                edtAboutMe.TextChanged -= EdtAboutMe_TextChanged;
                edtGoals.TextChanged -= EdtGoals_TextChanged;
                edtAccomplishments.TextChanged -= EdtAccomplishments_TextChanged;
                edtCircle.TextChanged -= EdtCircle_TextChanged;
                edtKeywords.TextChanged -= EdtKeywords_TextChanged;
                txtAddVideo.Click -= TxtAddVideo_Click;
                imgClose.Click -= ImgClose_Click;
                rlt_Address.Click -= Rlt_Address_Click;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// The six counter handlers below share one shape: the length of the field over its limit,
        /// with an explicit zero text when the field is empty. About-business and about-me use 500;
        /// goals, accomplishments, circle and keywords use 250.
        /// </summary>
        private void EdtAboutBusiness_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(edtAboutBusiness.Text))
                {
                    txtCharactersAboutBusiness.Text = string.Format("{0}/500", edtAboutBusiness.Text.Length.ToString());

                }
                else
                {
                    txtCharactersAboutBusiness.Text = "0/500";
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        private void EdtAboutMe_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(edtAboutMe.Text))
                {
                    txtCharactersAboutMe.Text = string.Format("{0}/500", edtAboutMe.Text.Length.ToString());

                }
                else
                {
                    txtCharactersAboutMe.Text = "0/500";
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        private void EdtKeywords_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(edtKeywords.Text))
                {
                    txtCharactersKeywords.Text = string.Format("{0}/250", edtKeywords.Text.Length.ToString());

                }
                else
                {
                    txtCharactersKeywords.Text = "0/250";
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        private void EdtCircle_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(edtCircle.Text))
                {
                    txtCharactersCircle.Text = string.Format("{0}/250", edtCircle.Text.Length.ToString());

                }
                else
                {
                    txtCharactersCircle.Text = "0/250";
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        private void EdtAccomplishments_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(edtAccomplishments.Text))
                {
                    txtCharactersAccomplishments.Text = string.Format("{0}/250", edtAccomplishments.Text.Length.ToString());

                }
                else
                {
                    txtCharactersAccomplishments.Text = "0/250";
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        private void EdtGoals_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(edtGoals.Text))
                {
                    txtCharactersGoals.Text = string.Format("{0}/250", edtGoals.Text.Length.ToString());

                }
                else
                {
                    txtCharactersGoals.Text = "0/250";
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// ImgClose_Click brings back the add-video prompt and hides the uploaded-video row. Only
        /// visibility changes here; videoUrl and strVideo keep their values.
        /// </summary>
        private void ImgClose_Click(object sender, EventArgs e)
        {
            try
            {
                txtAddVideo.Visibility = ViewStates.Visible;
                relAddedVideo.Visibility = ViewStates.Gone;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// TxtAddVideo_Click does nothing while IsClickable is false during an upload. Below API 23
        /// it opens the video chooser directly with request code 7. From API 23 it goes through
        /// PermissionDialog, which reaches the video chooser only when both photo flags are false.
        /// </summary>
        private void TxtAddVideo_Click(object sender, EventArgs e)
        {
            try
            {
                if (IsClickable)
                {
                    if ((int)Android.OS.Build.VERSION.SdkInt < 23)
                    {
                        var intent = new Intent();
                        intent.SetType("video/*");
                        intent.SetAction(Intent.ActionGetContent);
                        StartActivityForResult(Intent.CreateChooser(intent, "Select Video"), 7);
                    }
                    else
                    {
                        PermissionDialog((int)Permissions.ReadExternalStorage);
                    }
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// This replaces the publish item's action view with an inflated layout. Its save text
        /// triggers SaveUserProfile instead of the menu item's own click path. Returning true, even
        /// after a logged exception, keeps the menu shown.
        /// </summary>
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            try
            {
                MenuInflater.Inflate(Resource.Menu.toolbar_menu, menu);
                var btn_submit = menu.FindItem(Resource.Id.item_publish);
                View v = LayoutInflater.Inflate(Resource.Layout.toolbar_submit_button, null, false);
                TextView tv_submit = v.FindViewById<TextView>(Resource.Id.tv_save);
                tv_submit.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                // Uses the subTitleFontSize dimension passed through Utils.PixelsToDpFloat as the
                // text size.
                tv_submit.TextSize = Utils.PixelsToDpFloat(Resources.GetDimension(Resource.Dimension.subTitleFontSize));
                tv_submit.SetTextColor(Utils.TopNavBarForegroundColor);
                tv_submit.Click += SaveUserProfile;
                btn_submit.SetActionView(v);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }

            return true;
        }

        /// <summary>
        /// The home button, which SetUpActionBar shows as a close icon, is routed through
        /// OnBackPressed, so it gets the same upload check as the hardware back key. Every other
        /// item is reported as handled without any action.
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

                return true;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
                return base.OnOptionsItemSelected(item);
            }
        }

        /// <summary>
        /// While a video upload is in progress, back does not finish the activity. It sets
        /// IsBackPress and asks for confirmation, and UploadVideoClick finishes later if the user
        /// confirms. Otherwise the activity closes with the exit animation.
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                if (IsUploaded)
                {
                    IsBackPress = true;
                    Utils.ShowAlert(this,null, Resources.GetString(Resource.String.msg_information_loss_alert), Resources.GetString(Resource.String.lbl_solvetra_cancel), UploadVideoClick, Resources.GetString(Resource.String.lbl_solvetra_cont));
                }
                else
                {
                    Finish();
                    Utils.ExitAnim(this);
                }
                // This runs on both branches, including when only the alert is shown, so the photo
                // directory is emptied even when the screen stays open.
                Utils.DeleteSolvetraPhotoDirectory();
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// OnRequestPermissionsResult continues the flow PermissionDialog started, branching on
        /// UserPhotoClicked and CoverPhotoClicked again. The camera branch opens a plain
        /// image-capture intent with request codes 3 and 5. The storage branch opens the gallery
        /// with codes 2 and 4, or the video chooser with 7 when no photo flag is set.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            try
            {
                switch (requestCode)
                {
                    case RequestCameraId:
                        // Index 0 is the camera entry because PermissionsStorage lists Camera
                        // first.
                        if (grantResults[0] == Permission.Granted)
                        {
                            if (UserPhotoClicked)
                            {
                                var intent = new Intent(Android.Provider.MediaStore.ActionImageCapture);
                                StartActivityForResult(intent, 3);
                            }
                            else if (CoverPhotoClicked)
                            {
                                var intent = new Intent(Android.Provider.MediaStore.ActionImageCapture);
                                StartActivityForResult(intent, 5);
                            }
                        }
                        else
                        {
                            // On denial, a short snackbar names the denied feature and offers an
                            // action that asks for the whole permission set again.
                            Snackbar.Make(lytMain, String.Format(Resources.GetString(Resource.String.lbl_permission_denied_alert), Resources.GetString(Resource.String.lbl_camera)), Snackbar.LengthShort).SetAction(Resources.GetString(Resource.String.lbl_solvetra_permission_settings), (v) => RequestPermissions(PermissionsStorage, RequestReadExtId)).Show();
                        }
                        break;
                    case RequestReadExtId:
                        // Index 1 is the read-external-storage entry in PermissionsStorage. The
                        // camera result at index 0 does not affect this branch.
                        if (grantResults[1] == Permission.Granted)
                        {
                            if (UserPhotoClicked)
                            {
                                Intent galleryIntent = new Intent(Intent.ActionPick, MediaStore.Images.Media.ExternalContentUri);
                                StartActivityForResult(galleryIntent, 2);
                                Utils.EnterAnim(this);
                            }
                            else if (CoverPhotoClicked)
                            {
                                Intent galleryIntent = new Intent(Intent.ActionPick, MediaStore.Images.Media.ExternalContentUri);
                                StartActivityForResult(galleryIntent, 4);
                                Utils.EnterAnim(this);
                            }
                            else
                            {
                                var intent = new Intent();
                                intent.SetType("video/*");
                                intent.SetAction(Intent.ActionGetContent);
                                StartActivityForResult(Intent.CreateChooser(intent, "Select Video"), 7);

                            }
                        }
                        else
                        {

                            Snackbar.Make(lytMain, String.Format(Resources.GetString(Resource.String.lbl_permission_denied_alert), Resources.GetString(Resource.String.lbl_gallery)), Snackbar.LengthShort).SetAction(Resources.GetString(Resource.String.lbl_solvetra_permission_settings), (v) => RequestPermissions(PermissionsStorage, RequestReadExtId)).Show();
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }

        }

        /// <summary>
        /// LoadApi leaves the cached profile on screen when there is no network. Otherwise it
        /// fetches the profile for the stored user Id. A non-null reply replaces Settings.User and
        /// refills the form through init, which discards anything typed before the reply arrived.
        /// </summary>
        private async void LoadApi()
        {
            try
            {
                if (!Utils.IsNetworkAvailable)
                    return;
                using (var objProfileService = new UserProfileService())
                {
                    var response = await objProfileService.GetProfile(Settings.User.Id);
                    if (response is { } objProfile)
                    {
                        Settings.User = objProfile;
                        init();
                    }
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// SaveUserProfile is the handler for the toolbar save text. It needs a network connection,
        /// shows a toast when there is none, and while a video upload is in progress it asks for
        /// confirmation instead of saving.
        /// </summary>
        private async void SaveUserProfile(object sender, EventArgs e)
        {
            try
            {
                if (!Utils.IsNetworkAvailable)
                {
                    Utils.CustomToast(this, Resources.GetString(Resource.String.lbl_no_network_error));
                    return;
                }

                if (IsUploaded)
                {
                    Utils.ShowAlert(this,null, Resources.GetString(Resource.String.msg_information_loss_alert), Resources.GetString(Resource.String.lbl_solvetra_cancel), UploadVideoClick, Resources.GetString(Resource.String.lbl_solvetra_cont));
                }
                else
                    SaveProfile();
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Callback of the confirmation alert shown by OnBackPressed and SaveUserProfile. When
        /// isClicked is true nothing happens. Otherwise, IsBackPress picks between leaving the
        /// screen and clearing IsUploaded then saving at once, without waiting for the upload.
        /// </summary>
        private void UploadVideoClick(bool isClicked)
        {
            try
            {
                if (isClicked)
                    return;
                if (IsBackPress)
                {
                    Finish();
                    Utils.ExitAnim(this);
                }
                else
                {
                    IsUploaded = false;
                    SaveProfile();
                }

            }
            catch (Exception ex)
            {

                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// SaveProfile validates the email, builds the user from the form, and sends it through
        /// UserProfileService.SetProfile. On success it toasts, clears the photo directory and
        /// leaves through OnBackPressed; on failure it shows an alert and stays. The loading
        /// indicator is dismissed on every path that does not throw.
        /// </summary>
        private async void SaveProfile()
        {
            try
            {

                LoadingIndicator.Instance.Show(this, this.Resources.GetString(Resource.String.lbl_solvetra_save));

                // An empty email is allowed. Only non-empty text is checked with IsValidEmail, and
                // a failure shows a toast and stops before any network call.
                if (!string.IsNullOrEmpty(edtTxtEmailId.Text) && !edtTxtEmailId.Text.ToString().IsValidEmail())
                {

                    Utils.ToastMessage(this, Resources.GetString(Resource.String.lbl_solvetra_email).ToLower());
                    LoadingIndicator.Instance.Dismiss();
                    return;
                }

                // Id, ChapterId and CategoryId are copied from the stored user because the form
                // cannot edit them. Every other field is taken straight from the editors, so an
                // empty editor sends an empty string.
                var user = Settings.User ?? new Users();
                user.Id = Settings.User.Id;
                user.Name = edtTxtUserName.Text;
                user.CompanyName = edtBusinessName.Text;
                user.Profession = edtProfession.Text;
                user.AboutBusiness = edtAboutBusiness.Text;
                // This sends videoUrl, not the stored ElevatorSpeech, so the value saved is
                // whatever this screen last set or cleared.
                user.ElevatorSpeech = videoUrl;
                user.PhoneNumber = edtTxtPhoneNum.Text;
                user.Email = edtTxtEmailId.Text.ToLower();
                user.Website = edtTxtWebsite.Text;
                user.AboutMe = edtAboutMe.Text;
                user.Goals = edtGoals.Text;
                user.Accomplishments = edtAccomplishments.Text;
                user.Circle = edtCircle.Text;
                user.Keywords = edtKeywords.Text;
                user.ChapterId = Settings.User.ChapterId;
                user.CategoryId = Settings.User.CategoryId;
                // Image URLs are replaced only after a successful upload on this screen. Otherwise
                // the existing ProfileUrl and BannerUrl on the user object are sent unchanged.
                if (!string.IsNullOrEmpty(userImageUrl))
                {
                    user.ProfileUrl = userImageUrl;

                }
                if (!string.IsNullOrEmpty(coverImageUrl))
                {
                    user.BannerUrl = coverImageUrl;
                }
                using (var objProfileService = new UserProfileService())
                {
                    var response = await objProfileService.SetProfile(user);
                    if (response != null && response.Status == StatusType.Success)
                    {
                        LoadingIndicator.Instance.Dismiss();
                        Utils.CustomToast(this, this.Resources.GetString(Resource.String.profile_update_sucess));
                        Utils.DeleteSolvetraPhotoDirectory();
                        // Calls OnBackPressed instead of Finish, so the IsUploaded check still
                        // applies before the screen closes.
                        OnBackPressed();
                    }
                    else
                    {
                        Utils.ShowAlert(this, this.Resources.GetString(Resource.String.profile_update_failed),this.Resources.GetString(Resource.String.lbl_solvetra_ok), "",null);
                    }
                }
                LoadingIndicator.Instance.Dismiss();
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// All activity results arrive here, keyed by request code: 2 and 3 send a profile image to
        /// a 1:1 crop (result 1), and 4 and 5 send a cover image to a 16:9 crop (result 6). Results
        /// 1 and 6 upload the cropped file, 7 uploads a video, and requestsearchapi fills the
        /// address text. Being async void, the uploads finish after this method returns to Android.
        /// </summary>
        protected override async void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);

                // Gallery pick for the profile image. The content URI is resolved to a file path,
                // and CropImage is started with a square aspect, 1 by 1, under request code 1.
                if (requestCode == 2)
                {
                    try
                    {
                        bytes = null;
                        // If data is null, as after a cancelled pick, the exception is caught just
                        // below and written to standard error instead of being logged.
                        var imageUri = data.Data;

                        Java.IO.File tImage = new Java.IO.File(Utils.GetRealPathFromURI(imageUri, this));
                        var intent = new Intent(this, typeof(CropImage));
                        intent.PutExtra("image-path", tImage.Path);
                        intent.PutExtra("scale", true);
                        intent.PutExtra("aspectX", 1);
                        intent.PutExtra("aspectY", 1);
                        StartActivityForResult(intent, 1);
                        tImage?.Dispose();
                    }
                    catch (Exception ex)
                    {
                        Console.Error.WriteLine("error in retrivring gallery image-->" + ex);
                    }
                }
                else if (requestCode == 3)
                {
                    Android.Net.Uri fromFile = Android.Net.Uri.FromFile(photoprofile);
                    _filenameprofile = System.IO.Path.GetFileName(fromFile.Path);
                    var imagePath = fromFile.Path;

                    var intent = new Intent(this, typeof(CropImage));
                    intent.PutExtra("image-path", imagePath);
                    intent.PutExtra("scale", true);
                    intent.PutExtra("aspectX", 1);
                    intent.PutExtra("aspectY", 1);
                    StartActivityForResult(intent, 1);
                }

                // This reads the "msg" extra into a local for results with the SEND_SMS code. The
                // local is not used afterwards.
                if (resultCode == (Result)AppResults.SEND_SMS)
                {
                    Bundle extras = data.Extras;
                    string result = extras.GetString("msg");
                }

                // Crop result for the profile image. The cropped file is shown at once, then its
                // string form is uploaded to the "ProfileImage" folder. On success the U member of
                // the deserialized response becomes userImageUrl, which SaveProfile sends later.
                if (requestCode == 1 && resultCode == Result.Ok && data != null && data.HasExtra("Path"))
                {
                    String path = data.GetStringExtra("Path");
                    Utils.SetLocalImage(this, 0, imgUser, path, 0, 0, true);
                    if (!string.IsNullOrWhiteSpace(path))
                    {
                        strImage = Utils.GetStringFromImage(path);
                        try
                        {

                            UploadMedia user = new UploadMedia();
                            user.DirToSave = "ProfileImage";
                            user.FileEx = System.IO.Path.GetExtension(path);
                            user.Base64 = strImage;

                            using (var objUploadMedia = new UploadMediaService())
                            {
                                LoadingIndicator.Instance.Show(this, this.Resources.GetString(Resource.String.lbl_solvetra_uploading));
                                var response = await objUploadMedia.UploadMedia(user);
                                // The indicator is dismissed straight after the await and again in
                                // the catch, so a failed upload does not leave it on screen.
                                LoadingIndicator.Instance.Dismiss();

                                if (response != null)
                                {
                                    if (response.Status == StatusType.Success && response.Result != null)
                                    {
                                        userImageUrl = response.Result.ToString().Deserialize<UploadMediaResponse>().U;
                                    }
                                    else
                                        Utils.CustomToast(this, response.ErrorMessage);
                                }


                            }
                        }
                        catch (Exception ex)
                        {
                            LoadingIndicator.Instance.Dismiss();
                            Utility.LogException(ex);
                        }
                    }
                    else
                    {
                        Utils.CustomToast(this, "Failed to upload the profile photo");
                    }
                }

                // Gallery pick for the cover image. It mirrors request 2 but adds IsCoverCrop and
                // a 16 by 9 aspect, and returns under request code 6.
                if (requestCode == 4)
                {
                    try
                    {
                        bytes = null;
                        var imageUri = data.Data;

                        Java.IO.File tImage = new Java.IO.File(Utils.GetRealPathFromURI(imageUri, this));

                        var intent = new Intent(this, typeof(CropImage));
                        intent.PutExtra("image-path", tImage.Path);
                        intent.PutExtra("scale", true);
                        intent.PutExtra("IsCoverCrop", true);
                        intent.PutExtra("aspectX", 16);
                        intent.PutExtra("aspectY", 9);
                        StartActivityForResult(intent, 6);


                    }
                    catch (Exception ex)
                    {
                        Console.Error.WriteLine("error in retrivring gallery image-->" + ex);
                    }
                }
                else if (requestCode == 5)
                {
                    Android.Net.Uri fromFile = Android.Net.Uri.FromFile(photo);
                    _filename = System.IO.Path.GetFileName(fromFile.Path);
                    var imagePath = fromFile.Path;

                    var intent = new Intent(this, typeof(CropImage));
                    intent.PutExtra("image-path", imagePath);
                    intent.PutExtra("scale", true);
                    intent.PutExtra("IsCoverCrop", true);
                    intent.PutExtra("aspectX", 16);
                    intent.PutExtra("aspectY", 9);
                    StartActivityForResult(intent, 6);
                }

                // Cover crop result. Same upload as the profile crop, also to the "ProfileImage"
                // folder, but the URL goes into coverImageUrl. A missing Path extra shows the same
                // failure toast text as the profile case.
                if (requestCode == 6 && resultCode == Result.Ok)
                {
                    if (data != null && data.HasExtra("Path"))
                    {
                        String path = data.GetStringExtra("Path");
                        Utils.SetLocalImage(this, 0, imgBg, path, 0, 0, false);
                        strImageCover = Utils.GetStringFromImage(path);

                        try
                        {

                            UploadMedia user = new UploadMedia();
                            user.DirToSave = "ProfileImage";
                            user.FileEx = System.IO.Path.GetExtension(path);
                            user.Base64 = strImageCover;

                            using (var objUploadMedia = new UploadMediaService())
                            {
                                LoadingIndicator.Instance.Show(this, this.Resources.GetString(Resource.String.lbl_solvetra_uploading));
                                var response = await objUploadMedia.UploadMedia(user);
                                LoadingIndicator.Instance.Dismiss();

                                if (response != null)
                                {
                                    if (response.Status == StatusType.Success && response.Result != null)
                                    {
                                        coverImageUrl = response.Result.ToString().Deserialize<UploadMediaResponse>().U;

                                    }
                                    else
                                        Utils.CustomToast(this, response.ErrorMessage);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            LoadingIndicator.Instance.Dismiss();
                            Utility.LogException(ex);
                        }
                    }
                    else
                    {
                        Utils.CustomToast(this, "Failed to upload the profile photo");
                    }
                }

                // Video pick. The file path comes from Utils.GetPath, and the video is checked for
                // length before it is read and uploaded to the "ProfileElevator" folder.
                if (requestCode == 7 && resultCode == Result.Ok)
                {
                    var uri = data.Data;
                    var filePath = Utils.GetPath(this, uri);

                    // MediaPlayer.Create returns null when the file cannot be opened; the
                    // exception that follows lands in the outer catch. The player is released
                    // right after its duration is read.
                    MediaPlayer player = MediaPlayer.Create(this, Android.Net.Uri.Parse(filePath));
                    int duration = player.Duration;
                    player.Release();
                    // Duration is in milliseconds and the division is on integers. For example,
                    // 30999 ms gives 30 and is accepted, while 31000 ms gives 31 and is rejected
                    // with an alert.
                    if (duration / 1000 > 30)
                    {
                        Utils.ShowAlert(this,this.Resources.GetString(Resource.String.profile_video_length), this.Resources.GetString(Resource.String.lbl_solvetra_ok), "", null, this.Resources.GetString(Resource.String.cancel));
                        return;
                    }

                    // The whole video is turned into one string in memory before the upload
                    // starts, so the memory used grows with the video's size.
                    strVideo = Utils.GetStringFromImage(filePath);

                    txtAddVideo.Visibility = ViewStates.Visible;
                    txtFileName.Text = Resources.GetString(Resource.String.lbl_solvetra_video_upload_success);

                    try
                    {

                        UploadMedia objUpload = new UploadMedia();
                        objUpload.DirToSave = "ProfileElevator";
                        objUpload.FileEx = System.IO.Path.GetExtension(filePath);
                        objUpload.Base64 = strVideo;

                        using (var objUploadMedia = new UploadMediaService())
                        {
                            // These lines set the in-progress state before the await: the spinner,
                            // the uploading label, no new picks, and a confirmation required on
                            // back or save.
                            progressBarUploadVideo.Visibility = ViewStates.Visible;
                            txtAddVideo.Text = Resources.GetString(Resource.String.lbl_solvetra_uploading);
                            IsClickable = false;
                            IsUploaded = true;
                            var response = await objUploadMedia.UploadMedia(objUpload);
                            // The in-progress state is undone after the await whatever the
                            // response, so a failed upload reopens picking too. The add prompt is
                            // hidden, and only a successful response then shows the uploaded-video
                            // row and sets videoUrl.
                            progressBarUploadVideo.Visibility = ViewStates.Gone;
                            this.txtAddVideo.Text = this.Resources.GetString(Resource.String.UploadVideoText);
                            txtAddVideo.Visibility = ViewStates.Gone;
                            IsClickable = true;
                            IsUploaded = false;
                            if (response != null)
                            {
                                if (response.Status == StatusType.Success && response.Result != null)
                                {
                                    progressVideo.Visibility = ViewStates.Visible;
                                    progressVideo.Progress = 100;
                                    relAddedVideo.Visibility = ViewStates.Visible;
                                    videoUrl = response.Result.ToString().Deserialize<UploadMediaResponse>().U;
                                }
                                else
                                    Utils.CustomToast(this, response.ErrorMessage);
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        progressBarUploadVideo.Visibility = ViewStates.Gone;
                        Utility.LogException(ex);
                    }
                }
                // Result of the Google Play services place picker. Only the label text changes;
                // nothing here stores the address or adds it to addresses.
                if (requestCode == requestsearchapi && resultCode == Result.Ok)
                {
                    var place = Android.Gms.Location.Places.UI.PlaceAutocomplete.GetPlace(this, data);
                    txt_address.Text = place.AddressFormatted.ToString();
                }
                // Both flags are cleared after every result, so the next picker flow must set its
                // flag again. When neither is set, PermissionDialog and OnRequestPermissionsResult
                // treat a storage request as a video pick.
                UserPhotoClicked = false;
                CoverPhotoClicked = false;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// performCrop asks the system crop activity, by action string, to return a 650 by 650
        /// image in the result data under PIC_CROP. When no installed app handles that action,
        /// ActivityNotFoundException is caught and its message is added to the crop-failure toast.
        /// </summary>
        private void performCrop(Android.Net.Uri picUri)
        {
            try
            {
                Intent cropIntent = new Intent("com.android.camera.action.CROP");
                // set the data and type.
                cropIntent.SetDataAndType(picUri, "image/*");
                // enable the cropping
                cropIntent.PutExtra("crop", "true");
                // set the bounding box’s initial height an width
                // if this isn't used, the default is to use the maximum crop area available
                cropIntent.PutExtra("aspectX", 0);
                cropIntent.PutExtra("aspectY", 0);
                // set the size of the output image.
                // if the output size is larger than the size of the image chosen, the image is enlarged
                cropIntent.PutExtra("outputX", 650);
                cropIntent.PutExtra("outputY", 650);
                // return data to this activity
                cropIntent.PutExtra("return-data", true);
                StartActivityForResult(cropIntent, PIC_CROP);
            } catch (Android.Content.ActivityNotFoundException anfe) {
                String errorMessage = Resources.GetString(Resource.String.evCropFailure);
                Utils.CustomToast(this, errorMessage + anfe.Message);
            }
        }

        /// <summary>
        /// ImgEditProfile_Click selects the profile-photo flow and opens the camera-or-gallery
        /// dialog. It also empties strVideo and videoUrl, the value SaveProfile writes to
        /// ElevatorSpeech.
        /// </summary>
        private void ImgEditProfile_Click(object sender, EventArgs e)
        {
            try
            {
                UserPhotoClicked = true;
                CoverPhotoClicked = false;
                strVideo = string.Empty;
                videoUrl = string.Empty;
                Utils.CaptureImageDialog(this, TakePhotoFromCamera, TakePhotoFromGallery, CancelClick);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Clears only UserPhotoClicked when the dialog is cancelled.
        /// </summary>
        private void CancelClick()
        {
            try
            {
                UserPhotoClicked = false;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Below API 23 the gallery opens through a chooser with request code 2. From API 23 it
        /// goes through PermissionDialog, which uses ActionPick with the same code once storage
        /// access is granted.
        /// </summary>
        private void TakePhotoFromGallery()
        {
            try
            {
                if ((int)Android.OS.Build.VERSION.SdkInt < 23)
                {
                    var intent = new Intent();
                    intent.SetType("image/*");
                    intent.SetAction(Intent.ActionGetContent);
                    StartActivityForResult(Intent.CreateChooser(intent, "Choose Image"), 2);
                }
                else
                {
                    PermissionDialog((int)Permissions.ReadExternalStorage);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Below API 23 the camera starts at once. From API 23 PermissionDialog checks the camera
        /// permission first and then calls TakePhotoForProfile or TakePhotoForCover, depending on
        /// the flags.
        /// </summary>
        public void TakePhotoFromCamera()
        {
            try
            {
                if ((int)Android.OS.Build.VERSION.SdkInt < 23)
                {
                    TakePhotoForProfile();
                }
                else
                {
                    PermissionDialog((int)Permissions.Camera);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// TakePhotoForProfile has the camera write straight to a fixed file, solvetra_profile.jpg,
        /// in the SOLVETRA folder under external storage, creating the folder if needed. Each
        /// capture overwrites the same file. Request code 3 then reads it back through
        /// photoprofile.
        /// </summary>
        private void TakePhotoForProfile()
        {
            try
            {

                string extStorageDirectory = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath + "/SOLVETRA/";
                Java.IO.File dir = new Java.IO.File(extStorageDirectory);

                if (!dir.Exists())
                {
                    dir.Mkdirs(); //create folders where write files
                }

                var intent = new Intent(MediaStore.ActionImageCapture);

                _filenameprofile = extStorageDirectory + "solvetra_profile.jpg";
                photoprofile = new Java.IO.File(_filenameprofile);
                if (photoprofile != null)
                {
                    intent.PutExtra(MediaStore.ExtraOutput, Android.Net.Uri.FromFile(photoprofile));
                    StartActivityForResult(intent, 3);
                    Utils.EnterAnim(this);
                }

            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// PermissionDialog continues straight into the chosen action when the permission is
        /// already granted. Otherwise it asks for the whole PermissionsStorage set, and
        /// OnRequestPermissionsResult resumes the flow. In the camera case it does nothing when
        /// neither photo flag is set.
        /// </summary>
        void PermissionDialog(int permissionType)
        {
            try
            {
                switch (permissionType)
                {
                    case (int)Permissions.Camera:
                        if (CheckSelfPermission(Android.Manifest.Permission.Camera) == Android.Content.PM.Permission.Granted)
                        {
                            if (UserPhotoClicked)
                            {
                                TakePhotoForProfile();
                            }
                            else if (CoverPhotoClicked)
                            {
                                TakePhotoForCover();
                            }
                        }
                        else
                        {
                            RequestPermissions(PermissionsStorage, RequestCameraId);
                        }
                        break;
                    // Storage access covers three targets, picked by flag: profile gallery (2),
                    // cover gallery (4), or the video chooser (7) when no photo flag is set.
                    case (int)Permissions.ReadExternalStorage:
                        if (CheckSelfPermission(Android.Manifest.Permission.ReadExternalStorage) == Android.Content.PM.Permission.Granted)
                        {
                            if (UserPhotoClicked)
                            {
                                Intent galleryIntent = new Intent(Intent.ActionPick, MediaStore.Images.Media.ExternalContentUri);
                                StartActivityForResult(galleryIntent, 2);
                            }
                            else if (CoverPhotoClicked)
                            {
                                Intent galleryIntent = new Intent(Intent.ActionPick, MediaStore.Images.Media.ExternalContentUri);
                                StartActivityForResult(galleryIntent, 4);
                            }
                            else
                            {
                                var intent = new Intent();
                                intent.SetType("video/*");
                                intent.SetAction(Intent.ActionGetContent);
                                StartActivityForResult(Intent.CreateChooser(intent, "Select Video"), 7);
                            }
                        }
                        else
                        {
                            RequestPermissions(PermissionsStorage, RequestReadExtId);
                        }
                        break;

                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// LnrEdit_Click selects the cover-photo flow, the opposite pair of flags from
        /// ImgEditProfile_Click, and opens the same dialog with the cover callbacks.
        /// </summary>
        private void LnrEdit_Click(object sender, EventArgs e)
        {
            try
            {
                UserPhotoClicked = false;
                CoverPhotoClicked = true;
                Utils.CaptureImageDialog(this, TakePhotoFromCameraCover, TakePhotoFromGalleryCover, CancelClickCover);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Clears only CoverPhotoClicked when the dialog is cancelled.
        /// </summary>
        private void CancelClickCover()
        {
            try
            {
                CoverPhotoClicked = false;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Cover counterpart of TakePhotoFromGallery, using request code 4.
        /// </summary>
        private void TakePhotoFromGalleryCover()
        {
            try
            {
                if ((int)Android.OS.Build.VERSION.SdkInt < 23)
                {
                    var intent = new Intent();
                    intent.SetType("image/*");
                    intent.SetAction(Intent.ActionGetContent);
                    StartActivityForResult(Intent.CreateChooser(intent, "Choose Image"), 4);
                }
                else
                {
                    PermissionDialog((int)Permissions.ReadExternalStorage);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Cover counterpart of TakePhotoFromCamera; from API 23 PermissionDialog routes to
        /// TakePhotoForCover through CoverPhotoClicked.
        /// </summary>
        public void TakePhotoFromCameraCover()
        {
            try
            {
                if ((int)Android.OS.Build.VERSION.SdkInt < 23)
                {
                    TakePhotoForCover();
                }
                else
                {
                    PermissionDialog((int)Permissions.Camera);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Same steps as TakePhotoForProfile, but the fixed file is solvetra_cover.jpg, and request
        /// code 5 reads it back through photo.
        /// </summary>
        private void TakePhotoForCover()
        {
            try
            {

                string extStorageDirectory = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath + "/SOLVETRA/";
                Java.IO.File dir = new Java.IO.File(extStorageDirectory);

                if (!dir.Exists())
                {
                    dir.Mkdirs(); //create folders where write files
                }

                var intent = new Intent(MediaStore.ActionImageCapture);

                _filename = extStorageDirectory + "solvetra_cover.jpg";
                photo = new Java.IO.File(_filename);
                if (photo != null)
                {
                    intent.PutExtra(MediaStore.ExtraOutput, Android.Net.Uri.FromFile(photo));
                    StartActivityForResult(intent, 5);
                    Utils.EnterAnim(this);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        private void txtLinkedlnId_Click(object sender, EventArgs e)
        {
        }
        private void txtFBId_Click(object sender, EventArgs e)
        {
        }

        private void txtTwitterId_Click(object sender, EventArgs e)
        {
        }

        private void txtGoogleId_Click(object sender, EventArgs e)
        {
        }

        #endregion

        #region Methods
        /// <summary>
        /// SetUpActionBar styles the toolbar with the app's top-bar colours and installs it as the
        /// support action bar. The built-in title is emptied in favour of txtTitleToolbar, and the
        /// up button shows a close icon that OnOptionsItemSelected maps to OnBackPressed.
        /// </summary>
        private void SetUpActionBar()
        {
            try
            {
                toolbar.SetTitleTextColor((int)Utils.TopNavBarForegroundColor);
                toolbar.SetBackgroundColor(Utils.TopNavBackgroundColor);
                SetSupportActionBar(toolbar);
                SupportActionBar.Title = string.Empty;
                txtTitleToolbar.Text = Resources.GetString(Resource.String.lbl_account);
                SupportActionBar.SetHomeButtonEnabled(true);
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_close_white);
                // Utils.EditToolbar gets the toolbar only after it has been installed and styled
                // above.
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
