/*
 * Shows another member's business profile: identity, contact details, address, free-text sections,
 * an optional elevator-speech video, and the connection state between that member and the
 * signed-in user. OnCreate binds and styles the views, then fills them from a Users object passed
 * as JSON, or only records a user id. OnResume attaches the click handlers and reloads the profile
 * from the service, and init repaints every field from currentUserAccount. The connect row and the
 * accept/decline buttons call the user service and update the status label on the UI thread.
 * OnPause removes the handlers that OnResume added.
 */
using System;
using Android.Support.V7.Widget;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Content;
using Android.Text;
using Android.Content.PM;
using System.Collections.Generic;
using CalleZo.Droid.Helper;
using Newtonsoft.Json;
using Square.Picasso;
using Plugin.Settings;
using System.Threading.Tasks;
namespace CalleZo.Droid
{
    /// <summary>
    /// Locked to portrait, so no rotation recreates the activity and no saved view state has to be
    /// restored.
    /// </summary>
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class BussinesProfileActivity : BaseActivity
    {
        /// <summary>
        /// The toolbar is set as the support action bar in SetUpActionBar, which OnCreate calls
        /// only after init.
        /// </summary>
        Android.Support.V7.Widget.Toolbar toolbar;
        /// <summary>
        /// Shows the screen title, because SetUpActionBar clears the action bar's own title.
        /// </summary>
        TextView txtTitleToolbar;
        /// <summary>
        /// The ...Icon views are drawn in the Font Awesome typeface, so their text shows as glyphs.
        /// edtTxtPhoneNum is a plain TextView used as a tap target for dialing.
        /// </summary>
        TextView txtUserName, txtDescription, txtTitleStatus, txtCategory,
          txtViewUserNameIcon, txtViewCompanyNameIcon, txtViewEmailIdIcon, edtTxtPhoneNum, txtViewLinkedlnIdIcon,
          txtViewFacebookIdIcon, txtViewTwitterIdIcon, txtViewGoogleIdIcon,
          txtViewPhoneNumIcon, txtViewWebsiteIcon, txtViewAddressIcon, txtLinkedlnId, txtFacebookId, txtGoogleId, txtTwitterId,
          txtLblGeneral, txtLblContactInfo, txtLblAccount;
        //Loader
        LinearLayout lnrLoader,lytPhoneNum;
        /// <summary>
        /// The profile being shown. It is null after OnCreate when only a user id was passed, and
        /// it is replaced by the service result in LoadProfileApi. Every click handler reads it
        /// without a null check.
        /// </summary>
        Users currentUserAccount;
        /// <summary>
        /// Read-only display fields for the profile text. This activity only writes to them and
        /// never reads their contents back.
        /// </summary>
        EditText edtTxtUserName, edtBusinessName, edtTxtEmailId, edtTxtWebsite, edtTxtAddress, edtProfession,
         edtAboutBusiness, edtAboutMe, edtGoals, edtAccomplishments, edtCircle, edtKeywords, edtchapterName;
        /// <summary>
        /// The icon labels in this group get Font Awesome glyphs, and the matching text views get
        /// Roboto faces.
        /// </summary>
        TextView txtProfession, txtAboutBusiness, txtOtherInformation, txtAboutMe, txtGoals, txtAccomplishments, txtCircle, txtKeywords, txtElevatorSpeechIcon, txtElevatorSpeech, txtPlayVideo;
        /// <summary>
        /// lnrElevatorSpeech is shown only while the profile has a non-empty ElevatorSpeech value.
        /// </summary>
        LinearLayout lytMain, lnrElevatorSpeech;
        /// <summary>
        /// lnrUserConnectStatus and lnrAcceptDecline are switched between each other: a received
        /// request shows the accept/decline pair instead of the status row.
        /// </summary>
        LinearLayout lnrUserHeaderDetail, lnrAcceptDecline, lnrUserConnectStatus, lnrUserDetail;
        /// <summary>
        /// Hidden when the profile has no Address object.
        /// </summary>
        RelativeLayout rlt_businessProfileAddress;
        ImageView imgUser;
        Button btnAccept, btnDecline;
        /// <summary>
        /// Id of the profile to load. It comes from the "UserId" extra or from the deserialized
        /// user, and it is sent to GetProfile and to the analytics event.
        /// </summary>
        string userId;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Everything below runs in a single try. If any step throws, for example a missing
            // view or missing "User" extra, the exception is logged and every later step is
            // skipped, including init, the action bar setup and tracking.
            try
            {
                base.OnCreate(savedInstanceState);
                // Must run before any FindViewById call, because the views are looked up in this
                // layout.
                SetContentView(Resource.Layout.BusinessProfileLayout);

                toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
                txtTitleToolbar = FindViewById<TextView>(Resource.Id.txtTitleToolbar);

                lnrLoader = FindViewById<LinearLayout>(Resource.Id.lnrLoader);

                edtTxtUserName = FindViewById<EditText>(Resource.Id.edtTxtUserName);

                lytMain = FindViewById<LinearLayout>(Resource.Id.lytContainer);

                txtViewUserNameIcon = FindViewById<TextView>(Resource.Id.txtViewUserNameIcon);
                // The text is looked up by key and drawn in Font Awesome, so it renders as an
                // icon. The same pattern repeats for every ...Icon view below.
                txtViewUserNameIcon.SetTypeface(FontFactory.GetFontAwesome(this), TypefaceStyle.Normal);
                txtViewUserNameIcon.Text = Strings.GetString("User");

                edtBusinessName = FindViewById<EditText>(Resource.Id.edtBusinessName);
                txtViewCompanyNameIcon = FindViewById<TextView>(Resource.Id.txtViewCompanyNameIcon);
                txtViewCompanyNameIcon.SetTypeface(FontFactory.GetFontAwesome(this), TypefaceStyle.Normal);
                txtViewCompanyNameIcon.Text = Strings.GetString("Company");

                edtchapterName = FindViewById<EditText>(Resource.Id.edtchapterName);
                ImageView imgChapter = FindViewById<ImageView>(Resource.Id.imgChapter);
                // Tints the chapter image with a color resource instead of giving it a glyph like
                // the other icons.
                imgChapter.SetColorFilter(this.Resources.GetColor(Resource.Color.lightgrayish_blue));

                edtProfession = FindViewById<EditText>(Resource.Id.edtProfession);
                txtProfession = FindViewById<TextView>(Resource.Id.txtProfession);
                txtProfession.SetTypeface(FontFactory.GetFontAwesome(this), TypefaceStyle.Normal);
                txtProfession.Text = Strings.GetString("Position");

                edtAboutBusiness = FindViewById<EditText>(Resource.Id.edtAboutBusiness);
                edtAboutBusiness.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);
                txtAboutBusiness = FindViewById<TextView>(Resource.Id.txtAboutBusiness);
                txtAboutBusiness.SetTypeface(FontFactory.GetFontAwesome(this), TypefaceStyle.Normal);
                txtAboutBusiness.Text = Strings.GetString("AboutBussiness");

                txtOtherInformation = FindViewById<TextView>(Resource.Id.txtOtherInformation);
                txtOtherInformation.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);

                txtAboutMe = FindViewById<TextView>(Resource.Id.txtAboutMe);
                txtAboutMe.SetTypeface(FontFactory.GetFontAwesome(this), TypefaceStyle.Normal);
                // Uses the same icon key as the About Business label.
                txtAboutMe.Text = Strings.GetString("AboutBussiness");
                edtAboutMe = FindViewById<EditText>(Resource.Id.edtAboutMe);
                edtAboutMe.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);

                txtGoals = FindViewById<TextView>(Resource.Id.txtGoals);
                txtGoals.SetTypeface(FontFactory.GetFontAwesome(this), TypefaceStyle.Normal);
                txtGoals.Text = Strings.GetString("Goals");
                edtGoals = FindViewById<EditText>(Resource.Id.edtGoals);
                edtGoals.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);

                txtAccomplishments = FindViewById<TextView>(Resource.Id.txtAccomplishments);
                txtAccomplishments.SetTypeface(FontFactory.GetFontAwesome(this), TypefaceStyle.Normal);
                txtAccomplishments.Text = Strings.GetString("Trophy");
                edtAccomplishments = FindViewById<EditText>(Resource.Id.edtAccomplishments);
                edtAccomplishments.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);

                txtCircle = FindViewById<TextView>(Resource.Id.txtCircle);
                txtCircle.SetTypeface(FontFactory.GetFontAwesome(this), TypefaceStyle.Normal);
                txtCircle.Text = Strings.GetString("Circle");
                edtCircle = FindViewById<EditText>(Resource.Id.edtCircle);
                edtCircle.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);

                txtKeywords = FindViewById<TextView>(Resource.Id.txtKeywords);
                txtKeywords.SetTypeface(FontFactory.GetFontAwesome(this), TypefaceStyle.Normal);
                txtKeywords.Text = Strings.GetString("Key");
                edtKeywords = FindViewById<EditText>(Resource.Id.edtKeywords);
                edtKeywords.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);

                edtTxtEmailId = FindViewById<EditText>(Resource.Id.edtTxtEmailId);
                txtViewEmailIdIcon = FindViewById<TextView>(Resource.Id.txtViewEmailIdIcon);
                txtViewEmailIdIcon.SetTypeface(FontFactory.GetFontAwesome(this), TypefaceStyle.Normal);
                txtViewEmailIdIcon.Text = Strings.GetString("Email");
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

                // Looked up as a TextView even though it sits among the edit fields. Its click is
                // wired in OnResume to dial the stored number.
                edtTxtPhoneNum = FindViewById<TextView>(Resource.Id.edtTxtPhoneNum);
                txtViewPhoneNumIcon = FindViewById<TextView>(Resource.Id.txtViewPhoneNumIcon);
                txtViewPhoneNumIcon.SetTypeface(FontFactory.GetFontAwesome(this), TypefaceStyle.Normal);
                txtViewPhoneNumIcon.Text = Strings.GetString("Phone");

                edtTxtWebsite = FindViewById<EditText>(Resource.Id.edtTxtWebsite);
                txtViewWebsiteIcon = FindViewById<TextView>(Resource.Id.txtViewWebsiteIcon);
                txtViewWebsiteIcon.SetTypeface(FontFactory.GetFontAwesome(this), TypefaceStyle.Normal);
                txtViewWebsiteIcon.Text = Strings.GetString("Website");

                edtTxtAddress = FindViewById<EditText>(Resource.Id.edtTxtAddress);
                txtViewAddressIcon = FindViewById<TextView>(Resource.Id.txtViewAddressIcon);
                txtViewAddressIcon.SetTypeface(FontFactory.GetFontAwesome(this), TypefaceStyle.Normal);
                txtViewAddressIcon.Text = Strings.GetString("Location");

                txtLblAccount = FindViewById<TextView>(Resource.Id.txtLblAccount);
                txtLblContactInfo = FindViewById<TextView>(Resource.Id.txtLblContactInfo);
                txtLblGeneral = FindViewById<TextView>(Resource.Id.txtLblGeneral);

                lytPhoneNum = FindViewById<LinearLayout>(Resource.Id.lytPhoneNum);
                txtPlayVideo = FindViewById<TextView>(Resource.Id.txtPlayVideo);
                // The remaining views are bound first and their fonts are set in one block further
                // down.
                txtPlayVideo.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);

                lnrElevatorSpeech = FindViewById<LinearLayout>(Resource.Id.lnrElevatorSpeech);
                txtElevatorSpeechIcon = FindViewById<TextView>(Resource.Id.txtElevatorSpeechIcon);
                txtElevatorSpeechIcon.SetTypeface(FontFactory.GetFontAwesome(this), TypefaceStyle.Normal);
                txtElevatorSpeechIcon.Text = Strings.GetString("Play");

                txtElevatorSpeech = FindViewById<TextView>(Resource.Id.txtElevatorSpeech);
                txtElevatorSpeech.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);

                imgUser = FindViewById<ImageView>(Resource.Id.imgUser);
                txtUserName = FindViewById<TextView>(Resource.Id.txtUserName);
                txtDescription = FindViewById<TextView>(Resource.Id.txtDescription);

                lnrUserHeaderDetail = FindViewById<LinearLayout>(Resource.Id.lnrUserHeaderDetail);
                lnrAcceptDecline = FindViewById<LinearLayout>(Resource.Id.lnrAcceptDecline);
                lnrUserConnectStatus = FindViewById<LinearLayout>(Resource.Id.lnrUserConnectStatus);
                txtTitleStatus = FindViewById<TextView>(Resource.Id.txtTitleStatus);
                txtCategory = FindViewById<TextView>(Resource.Id.txtCategory);
                lnrUserDetail = FindViewById<LinearLayout>(Resource.Id.lnrUserDetail);
                btnAccept = FindViewById<Button>(Resource.Id.btnAccept);
                btnDecline = FindViewById<Button>(Resource.Id.btnDecline);

                rlt_businessProfileAddress = FindViewById<RelativeLayout>(Resource.Id.rlt_businessProfileAddress);

                // Header and form typefaces are applied here in bulk. All of them run before init
                // fills the text, so the content always appears in its final font.
                txtTitleStatus.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtUserName.SetTypeface(FontFactory.GetRobotoBold(this), TypefaceStyle.Normal);
                txtDescription.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                edtTxtUserName.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);
                edtBusinessName.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);
                edtchapterName.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);
                edtProfession.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);
                edtTxtPhoneNum.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);
                edtTxtEmailId.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);
                edtTxtAddress.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);
                edtTxtWebsite.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);
                txtLinkedlnId.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);
                txtFacebookId.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);
                txtTwitterId.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);
                txtGoogleId.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);

                txtLblAccount.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                txtLblContactInfo.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                txtLblGeneral.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);

                // Two launch contracts. If IsUserId is true, only the "UserId" string is read and
                // currentUserAccount stays null, so init draws nothing until LoadProfileApi
                // returns. Otherwise "User" must hold a serialized Users object, which lets the
                // screen draw at once.
                if (Intent.GetBooleanExtra("IsUserId", false))
                {
                    userId = Intent.GetStringExtra("UserId");
                }
                else
                {
                    currentUserAccount = JsonConvert.DeserializeObject<Users>(Intent.GetStringExtra("User"));
                    userId = currentUserAccount.Id;
                }
                // init has to run before SetUpActionBar and before OnResume's reload. If data came
                // with the intent, the form is filled immediately and the network copy overwrites
                // it later.
                init();
                SetUpActionBar();

                txtTitleToolbar.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                // Records a profile-view analytics event keyed by the viewed profile's id.
                IDictionary<string, string> eventProperties = new Dictionary<string, string>();
                eventProperties.Add("ByUserProfileId", userId);
                TrackScreen.SendEvent(TrackEvent.UserProfile, eventProperties);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Copies currentUserAccount into every view. It is called from OnCreate and again after
        /// each successful profile load, so it must be safe to repeat: each branch sets visibility
        /// in both directions instead of only showing. It does nothing while currentUserAccount is
        /// null.
        /// </summary>
        void init()
        {
            try
            {
                if (currentUserAccount != null)
                {
                    edtTxtUserName.Text = currentUserAccount.Name;
                    edtBusinessName.Text = currentUserAccount.CompanyName;
                    edtchapterName.Text = currentUserAccount.ChapterName;
                    edtProfession.Text = currentUserAccount.Profession;
                    edtAboutBusiness.Text = currentUserAccount.AboutBusiness;
                    // The video row is shown only when an elevator-speech value exists, so the
                    // play handler is never offered with an empty URI.
                    if (!string.IsNullOrEmpty(currentUserAccount.ElevatorSpeech))
                    {
                        lnrElevatorSpeech.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        lnrElevatorSpeech.Visibility = ViewStates.Gone;
                    }

                    // With no phone number, the placeholder string is shown in a fixed placeholder
                    // color. A tap still calls DialPhone with the empty stored number, not with
                    // the placeholder text.
                    edtTxtPhoneNum.Text = (!string.IsNullOrEmpty(currentUserAccount.PhoneNumber)) ? currentUserAccount.PhoneNumber : Resources.GetString(Resource.String.placeholder_phone);
                    edtTxtPhoneNum.SetTextColor((!string.IsNullOrEmpty(currentUserAccount.PhoneNumber)) ? Android.Graphics.Color.Black : Color.ParseColor("#b9c6cf"));

                    edtTxtEmailId.Text = currentUserAccount.Email;
                    edtTxtWebsite.Text = currentUserAccount.Website;
                    // The email icon is recolored only when an email exists. It is never reset, so
                    // it keeps that color if a later reload returns no email.
                    if (!string.IsNullOrEmpty(currentUserAccount.Email))
                    {
                        edtTxtEmailId.Text = currentUserAccount.Email;
                        txtViewEmailIdIcon.SetTextColor(Utils.TopNavBackgroundColor);
                    }
                    edtAboutMe.Text = currentUserAccount.AboutMe;
                    edtGoals.Text = currentUserAccount.Goals;
                    edtAccomplishments.Text = currentUserAccount.Accomplishments;
                    edtCircle.Text = currentUserAccount.Circle;
                    edtKeywords.Text = currentUserAccount.Keywords;
                    // This inner try keeps a failure in the image or header logic from undoing the
                    // form fields already set above. Such a failure is only logged.
                    try
                    {
                        // A remote image is loaded only from LocalProfileUrl. ProfileUrl is read
                        // only when opening a chat.
                        if (!string.IsNullOrEmpty(currentUserAccount.LocalProfileUrl))
                        {
                            Utils.SetRemoteImage(imgUser, (!string.IsNullOrEmpty(currentUserAccount.LocalProfileUrl)) ? currentUserAccount.LocalProfileUrl : string.Empty, true, true, Resources.GetDrawable(Resource.Drawable.profile_default_image), 100, 0, 5, 0, Android.Graphics.Color.White);

                        }
                        else
                        {
                            // Without a URL, the bundled default image is drawn through the same
                            // circular transform, so both cases look alike.
                            Picasso.With(this).Load(Resource.Drawable.profile_default_image).Fit().Transform(new CircleTransform(true, 0, Android.Graphics.Color.White, 5)).Placeholder(Resource.Drawable.profile_default_image).Into(imgUser);
                        }
                        txtUserName.Text = (!string.IsNullOrEmpty(currentUserAccount.Name)) ? currentUserAccount.Name : string.Empty;

                        // Company and chapter lines are hidden rather than shown empty, so the
                        // header collapses when they are missing.
                        if (string.IsNullOrEmpty(currentUserAccount.CompanyName))
                        {
                            txtDescription.Visibility = ViewStates.Gone;
                        }
                        else
                        {
                            txtDescription.Visibility = ViewStates.Visible;
                            txtDescription.Text = currentUserAccount.CompanyName;
                        }

                        if (string.IsNullOrEmpty(currentUserAccount.ChapterName))
                        {
                            txtCategory.Visibility = Android.Views.ViewStates.Gone;
                        }
                        else
                        {
                            txtCategory.Visibility = Android.Views.ViewStates.Visible;
                            txtCategory.Text = currentUserAccount.ChapterName;
                        }
                        // Joins the non-empty parts with ", ", adding a separator only after text
                        // is already present. For example, Address1 "12 Main St", empty Address2,
                        // City "Springfield" and ZipCode 12345 give "12 Main St, Springfield,
                        // 12345". A ZipCode of 0 counts as absent. If every part is empty, the
                        // address row stays visible with empty text.
                        if (currentUserAccount.Address != null)
                        {
                            rlt_businessProfileAddress.Visibility = ViewStates.Visible;
                            string fullAddress = string.Empty;

                            if (!string.IsNullOrEmpty(currentUserAccount.Address.Address1))
                            {
                                fullAddress = currentUserAccount.Address.Address1;
                            }
                            if (!string.IsNullOrEmpty(currentUserAccount.Address.Address2))
                            {
                                fullAddress += string.IsNullOrEmpty(fullAddress) ? currentUserAccount.Address.Address2 : ", " + currentUserAccount.Address.Address2;
                            }
                            if (!string.IsNullOrEmpty(currentUserAccount.Address.City))
                            {
                                fullAddress += string.IsNullOrEmpty(fullAddress) ? currentUserAccount.Address.City : ", " + currentUserAccount.Address.City;
                            }
                            if (currentUserAccount.Address.ZipCode != 0)
                            {
                                fullAddress += string.IsNullOrEmpty(fullAddress) ? currentUserAccount.Address.ZipCode.ToString() : ", " + currentUserAccount.Address.ZipCode.ToString();
                            }

                            edtTxtAddress.Text = fullAddress;
                        }
                        else
                        {
                            rlt_businessProfileAddress.Visibility = ViewStates.Gone;
                        }

                        // Hides the connect row when the viewed profile is the signed-in user's
                        // own.
                        if ((Settings.User.Id == currentUserAccount.Id))
                        {
                            lnrUserConnectStatus.Visibility = Android.Views.ViewStates.Gone;
                        }
                        else
                        {
                            lnrUserConnectStatus.Visibility = Android.Views.ViewStates.Visible;
                        }
                        // Only these four statuses set the label. Any other status leaves the text
                        // from the layout or from an earlier init call. The zero-valued status is
                        // compared by its integer value.
                        if ((int)currentUserAccount.Status == 0)
                        {
                            txtTitleStatus.Text = this.Resources.GetString(Resource.String.text_status_connect);
                        }
                        else if (currentUserAccount.Status == ConnectionStatus.Accepted)
                        {
                            txtTitleStatus.Text = this.Resources.GetString(Resource.String.text_status_message);
                        }
                        else if (currentUserAccount.Status == ConnectionStatus.RequestSent)
                        {
                            txtTitleStatus.Text = this.Resources.GetString(Resource.String.text_status_pending);
                        }
                        else if (currentUserAccount.Status == ConnectionStatus.Decline)
                        {
                            txtTitleStatus.Text = this.Resources.GetString(Resource.String.text_status_declined);
                        }


                        // Runs after the visibility set above and overrides it. A received request
                        // hides the status row, even on the user's own profile, and shows
                        // Accept/Decline instead.
                        if (currentUserAccount.Status.Equals(ConnectionStatus.RequestReceived))
                        {
                            lnrUserConnectStatus.Visibility = Android.Views.ViewStates.Gone;
                            lnrAcceptDecline.Visibility = Android.Views.ViewStates.Visible;
                        }
                    }
                    catch (Exception ex)
                    {
                        Utility.LogException(ex);
                    }
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Handlers are added here and removed in OnPause, so each resume leaves exactly one
        /// subscription per event. The profile is also fetched again on every resume.
        /// </summary>
        protected override void OnResume()
        {
            try
            {
                base.OnResume();
                // Subscribing with the same method group lets OnPause remove exactly this
                // delegate.
                txtPlayVideo.Click += TxtPlayVideo_Click;
                lytPhoneNum.Click += LytPhoneNum_Click;
                edtTxtPhoneNum.Click += LytPhoneNum_Click;
                lnrUserConnectStatus.Click += LnrUserConnectStatus_Click;
                imgUser.Click += ImgUser_Click;
                btnAccept.Click += BtnAccept_Click;
                btnDecline.Click += BtnDecline_Click;
                // Runs as fire-and-forget. OnResume returns before the network call finishes.
                LoadProfileApi();
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Replaces currentUserAccount with the server copy and repaints the screen. With no
        /// network it does nothing, and any data from the intent stays. A null response shows an
        /// alert whose OK button closes the screen through OkClick. The async void signature means
        /// exceptions are only logged here.
        /// </summary>
        async void LoadProfileApi()
        {
            try
            {
                // The service is disposed when the block ends, which happens only after the
                // awaited call finishes.
                using (UserProfileService objProfileService = new UserProfileService())
                {
                    if (Utils.IsNetworkAvailable)
                    {
                        var response = await objProfileService.GetProfile(userId);
                        if (response != null)
                        {
                            // The old object is replaced, not merged, so any status change made
                            // locally by a click handler before this point is overwritten by the
                            // server value.
                            currentUserAccount = response;
                            init();
                        }
                        else
                        {
                            Utils.ShowAlert(this, "", this.Resources.GetString(Resource.String.operation_failed_message), "", OkClick, this.Resources.GetString(Resource.String.text_ok));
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
        /// Callback for the load-failure alert. Only a positive answer leaves the screen.
        /// </summary>
        void OkClick(bool IsOk)
        {
            if (IsOk)
            {
                OnBackPressed();
            }
        }

        /// <summary>
        /// Removes exactly the handlers OnResume added, so a later resume does not register them
        /// twice.
        /// </summary>
        protected override void OnPause()
        {
            try
            {
                base.OnPause();
                txtPlayVideo.Click -= TxtPlayVideo_Click;
                lytPhoneNum.Click -= LytPhoneNum_Click;
                edtTxtPhoneNum.Click -= LytPhoneNum_Click;
                lnrUserConnectStatus.Click -= LnrUserConnectStatus_Click;
                imgUser.Click -= ImgUser_Click;
                btnAccept.Click -= BtnAccept_Click;
                btnDecline.Click -= BtnDecline_Click;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Shared by the phone row and the number text. It passes the raw stored number, which may
        /// be null or empty when the placeholder is showing.
        /// </summary>
        private void LytPhoneNum_Click(object sender, EventArgs e)
        {
            try
            {
                Utils.DialPhone(this, currentUserAccount.PhoneNumber);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// The menu item's action view is a custom inflated layout, so taps on it go to the txtChat
        /// click handler (ViewFeed), not to OnOptionsItemSelected. Returns true so the menu is
        /// shown even if building it throws.
        /// </summary>
        public override bool OnCreateOptionsMenu(global::Android.Views.IMenu menu)
        {
            try
            {
                MenuInflater.Inflate(Resource.Menu.topbar_menu, menu);
                var view = menu.FindItem(Resource.Id.menuView);
                // Inflated with no parent because it is attached as the item's action view.
                var viewActionView = LayoutInflater.Inflate(Resource.Layout.MenuItem_Chat, null);
                var txtView = viewActionView.FindViewById<TextView>(Resource.Id.txtChat);
                txtView.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                txtView.Text = this.Resources.GetString(Resource.String.text_view);
                txtView.SetAllCaps(true);
                // GetDimension returns pixels and TextSize expects scaled units, so the value is
                // converted first to avoid scaling it twice.
                txtView.TextSize = Utils.PixelsToDpFloat(this.Resources.GetDimension(Resource.Dimension.font_regularsize));
                txtView.SetTextColor(Utils.TopNavBarForegroundColor);
                // The subscription is never removed. It lives as long as this menu view does.
                txtView.Click += ViewFeed;
                view.SetActionView(viewActionView);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
            return true;
        }
        /// <summary>
        /// Opens UserProfileActivity for the same profile id, with the app's enter animation.
        /// </summary>
        private void ViewFeed(object sender, EventArgs e)
        {
            try
            {
                Intent intent = new Intent(this, typeof(UserProfileActivity));
                intent.PutExtra("UserId", currentUserAccount.Id);
                this.StartActivity(intent);
                Utils.EnterAnim(this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        /// <summary>
        /// Up/home is routed to the custom OnBackPressed so it plays the same exit animation. Every
        /// other item is consumed by returning true. The base handler is called only if something
        /// throws.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                switch (item.ItemId)
                {
                    case Android.Resource.Id.Home:
                        {
                            this.OnBackPressed();
                            return true;
                        }
                    default:
                        {
                            return true;
                        }
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
                return base.OnOptionsItemSelected(item);
            }
        }
        /// <summary>
        /// Replaces the default back behavior without calling base: the screen finishes and then
        /// plays the exit animation. OkClick and the home button also go through here.
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                this.Finish();
                Utils.ExitAnim(this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }


        /// <summary>
        /// Handles the status row by its current state. The zero-valued status sends a connect
        /// request, and on success sets the status to RequestSent and the label to pending.
        /// Accepted opens a chat. Any other status does nothing on tap.
        /// </summary>
        private async void LnrUserConnectStatus_Click(object sender, EventArgs e)
        {
            try
            {
                if ((int)currentUserAccount.Status == 0)
                {
                    using (UserService objConnectionRequest = new UserService())
                    {
                        // The request is awaited inside Task.Run, so the code after it runs off
                        // the UI thread. For that reason the status and label changes are posted
                        // with RunOnUiThread.
                        await Task.Run(async () =>
                        {
                            LoadingIndicator.Instance.Show(this);
                            var response = await objConnectionRequest.ConnectRequest(currentUserAccount.Id);
                            LoadingIndicator.Instance.Dismiss();
                            RunOnUiThread(() =>
                            {
                                // On success the local status is updated too, so a second tap does
                                // not send the request again.
                                if (response.Status == StatusType.Success)
                                {
                                    currentUserAccount.Status = ConnectionStatus.RequestSent;
                                    txtTitleStatus.Text = this.Resources.GetString(Resource.String.text_status_pending);
                                }
                            });
                        });
                    }
                }
                else if (currentUserAccount.Status == ConnectionStatus.Accepted)
                {
                    Intent intMessageDetailActivity = new Intent(this, typeof(MessageDetailActivity));
                    // The chat screen receives a By object as JSON in the "User" extra. It is
                    // built with the id, name, ProfileUrl and company name of the profile.
                    By by = new By();
                    by.Id = currentUserAccount.Id;
                    by.Name = currentUserAccount.Name;
                    by.ProfileUrl = currentUserAccount.ProfileUrl;
                    by.Company = currentUserAccount.CompanyName;
                    string serializeObjecte = JsonConvert.SerializeObject(by);
                    intMessageDetailActivity.PutExtra("User", serializeObjecte);
                    this.StartActivity(intMessageDetailActivity);
                    Utils.EnterAnim(this);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Replies to a received request with the code passed below. On success it swaps the
        /// Accept/Decline pair back to the status row and shows the connect label. It changes only
        /// the views, not currentUserAccount.Status.
        /// </summary>
        private async void BtnDecline_Click(object sender, EventArgs e)
        {
            try
            {
                using (UserService objConnectionRequestReplay = new UserService())
                {
                    await Task.Run(async () =>
                    {
                        LoadingIndicator.Instance.Show(this);
                        // The second argument is the reply code. This handler passes 3 and
                        // BtnAccept_Click passes 2.
                        var response = await objConnectionRequestReplay.ConnectRequestReply(currentUserAccount.Id, 3);
                        LoadingIndicator.Instance.Dismiss();
                        RunOnUiThread(() =>
                        {
                            // A null or failed response leaves the screen as it was. The indicator
                            // has already been dismissed above.
                            if ((response != null) && (response.Status == StatusType.Success))
                            {
                                lnrUserConnectStatus.Visibility = Android.Views.ViewStates.Visible;
                                txtTitleStatus.Text = this.Resources.GetString(Resource.String.text_status_connect);
                                lnrAcceptDecline.Visibility = Android.Views.ViewStates.Gone;
                            }
                        });
                    });
                }
            }
            catch (Exception ex)
            {
                // Dismissed again here, so an exception thrown between Show and Dismiss does not
                // leave the indicator on screen.
                LoadingIndicator.Instance.Dismiss();
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Accepts a received request. On success it sets the local status to Accepted and shows
        /// the message label, so a later tap on the status row opens a chat. It does not change the
        /// visibility of the Accept/Decline pair or the status row.
        /// </summary>
        private async void BtnAccept_Click(object sender, EventArgs e)
        {
            try
            {
                using (UserService objConnectionRequestReplay = new UserService())
                {
                    await Task.Run(async () =>
                    {

                        LoadingIndicator.Instance.Show(this);
                        var response = await objConnectionRequestReplay.ConnectRequestReply(currentUserAccount.Id, 2);
                        LoadingIndicator.Instance.Dismiss();
                        RunOnUiThread(() =>
                        {
                            if ((response != null) && (response.Status == StatusType.Success))
                            {
                                currentUserAccount.Status = ConnectionStatus.Accepted;
                                txtTitleStatus.Text = this.Resources.GetString(Resource.String.text_status_message);
                            }
                        });
                    });
                }
            }
            catch (Exception ex)
            {
                LoadingIndicator.Instance.Dismiss();
                Utility.LogException(ex);
            }
        }
        /// <summary>
        /// Opens the full-screen image only when LocalProfileUrl is set. With the default image, a
        /// tap does nothing.
        /// </summary>
        private void ImgUser_Click(object sender, EventArgs e)
        {
            try
            {

                if (!string.IsNullOrEmpty(currentUserAccount.LocalProfileUrl))
                {
                    Utils.ToFullScreen(this, currentUserAccount.LocalProfileUrl);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
        /// <summary>
        /// Starts the video player with the ElevatorSpeech value passed as the "VideoUri" extra.
        /// </summary>
        private void TxtPlayVideo_Click(object sender, EventArgs e)
        {
            try
            {
                Intent mIntent = new Intent(this, typeof(PostVideoPlayerActivity));
                mIntent.PutExtra("VideoUri", currentUserAccount.ElevatorSpeech);
                this.StartActivity(mIntent);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// The support action bar's own title is cleared, and the text is shown in txtTitleToolbar
        /// instead. Enabling home-as-up is what makes Android.Resource.Id.Home reach
        /// OnOptionsItemSelected.
        /// </summary>
        void SetUpActionBar()
        {
            try
            {
                toolbar.SetTitleTextColor((int)Utils.TopNavBarForegroundColor);
                toolbar.SetBackgroundColor(Utils.TopNavBackgroundColor);
                // Colors are set on the toolbar before it becomes the support action bar. The
                // SupportActionBar calls below need this call to have run first.
                SetSupportActionBar(toolbar);
                SupportActionBar.Title = string.Empty;
                txtTitleToolbar.Text = this.Resources.GetString(Resource.String.text_profile);
                SupportActionBar.SetHomeButtonEnabled(true);
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.abc_ic_ab_back_material);
                Utils.EditToolbar(toolbar, this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
    }
}
