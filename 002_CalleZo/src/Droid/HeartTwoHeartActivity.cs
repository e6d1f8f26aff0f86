/*
 * Android screen for creating or editing a Heart2Heart record between the signed-in user and
 * another member of the same chapter. OnCreate builds the form, and when the "IsEdit" extra is
 * true it fills the form from the JSON "H2H" extra. The other member comes back from
 * MemberSelectionActivity through OnActivityResult. The initiator is picked in a dialog that
 * offers "Me" and that member. Submit validates the fields, copies them into the shared
 * Heart2heart object with objMemberSelection and InitiatedId, and sends it through
 * Heart2HeartService. Click handlers are attached only between OnResume and OnPause.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using Toolbar = Android.Support.V7.Widget.Toolbar;
using AlertDialog = Android.App.AlertDialog;


namespace CalleZo.Droid
{
    /// <summary>
    /// Locked to portrait; the form state lives only in the fields below and is not saved in a
    /// Bundle.
    /// </summary>
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class HeartTwoHeartActivity : BaseActivity
    {
        /// <summary>
        /// Starts empty for a new record; in edit mode OnCreate replaces it with the deserialized
        /// record, so fields not set on submit (such as H2hId) keep their loaded values when sent.
        /// </summary>
        Heart2Heart Heart2heart = new Heart2Heart();
        private Toolbar toolbar;
        private Button btnSubmit;
        private RelativeLayout rltMemberName, rltInitiatedBy;
        private TextView txtMemberNameValue, txtInitiatedByValue;
        /// <summary>
        /// The other party of the conversation; null until a member is picked or loaded in edit
        /// mode, and submit refuses to proceed while it is null.
        /// </summary>
        private Member objMemberSelection;
        /// <summary>
        /// Member Id sent as InitiatedBy; set to the current user in OnCreate and changed only by
        /// the Done button of the initiator dialog.
        /// </summary>
        private string InitiatedId;
        private EditText edtTopicConversation, edtLocation;
        private bool IsEdit;
        /// <summary>
        /// Index pre-checked in the initiator dialog; stays 0 ("Me") unless edit mode finds the
        /// stored initiator in the list.
        /// </summary>
        private int InitiatedSelected;


        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                // The layout must be inflated before any FindViewById call below, or every lookup
                // returns null.
                SetContentView(Resource.Layout.heartActivityLayout);
                toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);

                TextView toolbarTitle = FindViewById<TextView>(Resource.Id.toolBar_title);
                // Must run before SupportActionBar is used on the next line, because
                // SetSupportActionBar inside it is what makes SupportActionBar non-null.
                SetUpActionBar();

                //set Navbar title.....
                SupportActionBar.Title = string.Empty;
                toolbarTitle.Text = Resources.GetString(Resource.String.Settings_Heart2Heart);


                TextView txtMemberName = FindViewById<TextView>(Resource.Id.txtMemberName);
                rltMemberName = FindViewById<RelativeLayout>(Resource.Id.rltMemberName);
                txtMemberNameValue = FindViewById<TextView>(Resource.Id.txtMemberNameValue);

                TextView txtTopicConversation = FindViewById<TextView>(Resource.Id.txtTopicConversation);
                edtTopicConversation = FindViewById<EditText>(Resource.Id.edtTopicConversation);

                TextView txtLocation = FindViewById<TextView>(Resource.Id.txtLocation);
                edtLocation = FindViewById<EditText>(Resource.Id.edtLocation);

                TextView txtInitiatedBy = FindViewById<TextView>(Resource.Id.txtInitiatedBy);
                rltInitiatedBy = FindViewById<RelativeLayout>(Resource.Id.rltInitiatedBy);
                txtInitiatedByValue = FindViewById<TextView>(Resource.Id.txtInitiatedByValue);
                btnSubmit = FindViewById<Button>(Resource.Id.btnSubmit);

                //set font.....
                txtMemberName.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtTopicConversation.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                edtTopicConversation.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtLocation.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                edtLocation.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtInitiatedBy.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtMemberNameValue.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtInitiatedByValue.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                btnSubmit.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                toolbarTitle.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);

                // Defaults the initiator to the signed-in user, matching the "Me" label set just
                // below.
                InitiatedId = Settings.User.Id;

                txtInitiatedByValue.Text = this.Resources.GetString(Resource.String.Settings_Me);
                txtMemberNameValue.Text = this.Resources.GetString(Resource.String.Settings_Please_Select);
                IsEdit = Intent.GetBooleanExtra("IsEdit", false);
                if (IsEdit)
                {
                    // Replaces the empty record with the one passed in; a missing or malformed
                    // "H2H" extra throws here and is logged by the outer catch, leaving the
                    // create-mode defaults on screen.
                    Heart2heart = JsonConvert.DeserializeObject<Heart2Heart>(Intent.GetStringExtra("H2H"));
                    txtMemberNameValue.Text = Heart2heart.MemberUserName;
                    txtInitiatedByValue.Text = Heart2heart.InitiatedBy;
                    edtLocation.Text = Heart2heart.Location;
                    edtTopicConversation.Text = Heart2heart.Topic;
                    // Candidate partners from the local member table: everyone in the user's
                    // chapter except the user.
                    var arryItems = SQLClient<Member>.Instance.GetAll().Where(x => !x.Id.Equals(Settings.User.Id) && x.ChapterId.Equals(Settings.User.ChapterId)).ToList();
                    // When the user started the conversation, the partner is MemberUserId;
                    // otherwise the initiator is the partner, so that member becomes both the
                    // selection and the initiator label.
                    if (Settings.User.Id.Equals(Heart2heart.InitiatedBy))
                    {
                        txtInitiatedByValue.Text = this.Resources.GetString(Resource.String.Settings_Me);
                        arryItems = arryItems.Where(x => x.Id.Equals(Heart2heart.MemberUserId)).ToList();
                        // If no candidate matches, indexing the empty list throws
                        // ArgumentOutOfRangeException, caught below, and the button keeps its
                        // create-mode text.
                        objMemberSelection = arryItems[0];
                    }
                    else
                    {
                        arryItems = arryItems.Where(x => x.Id.Equals(Heart2heart.InitiatedBy)).ToList();
                        objMemberSelection = arryItems[0];
                        txtInitiatedByValue.Text = arryItems[0].Name;
                    }
                    btnSubmit.Text = this.Resources.GetString(Resource.String.Main_Edit);
                }

            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }
        }



        protected override void OnResume()
        {
            try
            {
                base.OnResume();
                // Handlers are added on every resume and removed in OnPause; without the removal,
                // each resume would add another copy and one tap would submit or open screens
                // several times.
                btnSubmit.Click += BtnSubmit_Click;
                rltMemberName.Click += RltMemberName_Click;
                rltInitiatedBy.Click += RltInitiatedBy_Click;
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }
        }


        protected override void OnPause()
        {
            try
            {
                base.OnPause();
                btnSubmit.Click -= BtnSubmit_Click;
                rltInitiatedBy.Click -= RltInitiatedBy_Click;
                rltMemberName.Click -= RltMemberName_Click;
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }
        }


        /// <summary>
        /// Receives the member chosen in MemberSelectionActivity.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);
                // Request code 1 matches the StartActivityForResult call in RltMemberName_Click; a
                // cancelled selection (result not Ok) keeps the previous member.
                if (requestCode == 1 && resultCode == Result.Ok)      //Itemsection return
                {
                    objMemberSelection = JsonConvert.DeserializeObject<Member>(data.GetStringExtra("MemberSelection"));
                    txtMemberNameValue.Text = objMemberSelection.Name;
                }
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }
        }


        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                //back arrow click.....
                int id = item.ItemId;
                // Home is the up arrow enabled in SetUpActionBar, so it behaves like the hardware
                // back button.
                if (id == Android.Resource.Id.Home)
                {
                    OnBackPressed();
                    return true;
                }
                return base.OnOptionsItemSelected(item);
            }
            catch (Exception e)
            {
                Utility.LogException(e);
                return base.OnOptionsItemSelected(item);
            }
        }


        public override void OnBackPressed()
        {
            try
            {
                base.OnBackPressed();
                // Also reached after a successful submit, closing the form and playing the exit
                // animation.
                Finish();
                Utils.ExitAnim(this);
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }
        }


        /// <summary>
        ///  select members......
        /// </summary>
        private void RltMemberName_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the member picker with the currently shown label, which is the "Please
                // select" text until a member is chosen; the result arrives in OnActivityResult.
                Intent intent = new Intent(this, typeof(MemberSelectionActivity));
                intent.PutExtra("Membername", txtMemberNameValue.Text.ToString());
                StartActivityForResult(intent, 1);
                Utils.EnterAnim(this);
            }
            catch (Exception exceptionError)
            {
                Utility.LogException(exceptionError);
            }
        }


        /// <summary>
        /// initiated by click.....
        /// </summary>
        private void RltInitiatedBy_Click(object sender, EventArgs e)
        {
            try
            {
                // The list always starts with the signed-in user under the "Me" label, built from
                // Settings.User, so the dialog has one row or, once a member is selected, two.
                var arryItems = new List<Member>();
                arryItems.Add(new Member()
                {
                    Id = Settings.User.Id,
                    Name = Resources.GetString(Resource.String.Settings_Me),
                    CompanyName = Settings.User.CompanyName,
                    ChapterId = Settings.User.ChapterId,
                    CategoryId = Settings.User.CategoryId,
                    Email = Settings.User.Email,
                    PhoneNumber = Settings.User.PhoneNumber,
                    BannerUrl = Settings.User.BannerUrl
                });
                if (objMemberSelection != null)
                {
                    arryItems.Add(objMemberSelection);
                }
                InitiatedByDialog(arryItems);
            }
            catch (Exception exceptionError)
            {
                Utility.LogException(exceptionError);
            }
        }





        /// <summary>
        /// submit click.....
        /// </summary>
        private async void BtnSubmit_Click(object sender, EventArgs e)
        {
            try
            {
                // Checks run in this order and stop at the first failure with a toast: network,
                // member, initiator, location, topic.
                if (!Utils.IsNetworkAvailable)
                {
                    Utils.CustomToast(this, Resources.GetString(Resource.String.INTERNET_ERROR));
                    return;
                }

                // Both a chosen member object and a non-empty label are required; the label alone
                // is never empty here because it starts as the placeholder text.
                if (objMemberSelection == null || string.IsNullOrEmpty(txtMemberNameValue.Text))
                {
                    Utils.ToastMessage(this, string.Format(Resources.GetString(Resource.String.Validation_Select_Msg), Resources.GetString(Resource.String.Validation_Member_Name).ToLower()));
                    return;
                }

                if (InitiatedId == null)
                {
                    Utils.ToastMessage(this, string.Format(Resources.GetString(Resource.String.Validation_Select_Msg), Resources.GetString(Resource.String.Validation_Initiated_By).ToLower()));
                    return;
                }

                if (string.IsNullOrEmpty(edtLocation.Text))
                {
                    Utils.ToastMessage(this, string.Format(Resources.GetString(Resource.String.Validation_Select_Msg), Resources.GetString(Resource.String.Validation_Location).ToLower()));
                    return;
                }

                if (string.IsNullOrEmpty(edtTopicConversation.Text))
                {
                    Utils.ToastMessage(this, string.Format(Resources.GetString(Resource.String.Validation_Select_Msg), Resources.GetString(Resource.String.Validation_Topic_of_conversation).ToLower()));
                    return;
                }
                //bind data and call api..................
                if (IsEdit)
                {
                    Heart2heart.H2hId = Heart2heart.H2hId;
                }
                // The form values overwrite the record, so in edit mode only H2hId and other unset
                // properties survive from the loaded copy.
                Heart2heart.MemberUserId = objMemberSelection.Id;
                Heart2heart.Topic = edtTopicConversation.Text;
                Heart2heart.Location = edtLocation.Text;
                Heart2heart.InitiatedBy = InitiatedId;
                // Stamped with the device's local time at submit, on both create and edit.
                Heart2heart.H2hDate = DateTime.Now;
                try
                {
                    // The service is disposed when the using block ends, whether the call returns
                    // or throws.
                    using (var objSpecificAsk = new Heart2HeartService())
                    {
                        // The indicator is shown before the await and dismissed after it; the
                        // inner catch also dismisses it so a thrown call does not leave it on
                        // screen.
                        LoadingIndicator.Instance.Show(this, Resources.GetString(Resource.String.Settings_Member_Creating));
                        var result = await objSpecificAsk.Heart2Heart(Heart2heart);
                        LoadingIndicator.Instance.Dismiss();
                        // A null result leaves the screen open with no message; only a Success
                        // status closes it.
                        if (result != null)
                        {
                            if (result.Status == StatusType.Success)
                            {
                                if (IsEdit)
                                {
                                    Utils.CustomToast(this, Resources.GetString(Resource.String.Heart_Correspondence_Edit));
                                }
                                else
                                {
                                    Utils.CustomToast(this, Resources.GetString(Resource.String.Heart_Correspondence_Created));
                                }
                                OnBackPressed();
                            }
                            else
                            {
                                // Any non-success status shows the server's error text and keeps
                                // the form for another try.
                                Utils.CustomToast(this, result.ErrorMessage);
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
            catch (Exception exceptionError)
            {
                Utility.LogException(exceptionError);
            }
        }





        /// <summary>
        /// intitated by dialog.....
        /// </summary>
        /// <param name="CategoryItems">list.</param>
        private void InitiatedByDialog(List<Member> CategoryItems)
        {
            try
            {
                AlertDialog alertDialog = null;
                AlertDialog.Builder builderSingle = new AlertDialog.Builder(this, Android.Resource.Style.ThemeDeviceDefaultLight);
                // The selection starts as the first entry ("Me") and changes only when a row is
                // tapped, so pressing Done without tapping uses the first entry rather than the
                // pre-checked row.
                var leaveitem = CategoryItems[0];

                //Set data.....            
                string[] arryList = new string[CategoryItems.Count];
                for (int i = 0; i < CategoryItems.Count; i++)
                {
                    arryList[i] = CategoryItems[i].Name;
                    // In edit mode, pre-checks the row of the stored initiator; for example with
                    // rows ["Me", partner] and InitiatedBy equal to the partner's Id,
                    // InitiatedSelected becomes 1.
                    if (IsEdit && Heart2heart.InitiatedBy.Equals(CategoryItems[i].Id))
                    {
                        InitiatedSelected = i;
                    }
                }
                builderSingle.SetTitle(Resources.GetString(Resource.String.Validation_Initiated_By));
                builderSingle.SetSingleChoiceItems(arryList, InitiatedSelected, (object s, DialogClickEventArgs args) =>
                {
                    leaveitem = CategoryItems[args.Which];
                });

                builderSingle.SetPositiveButton(Resources.GetString(Resource.String.Data_Member_Done), (object s, DialogClickEventArgs args) =>
                {
                    // Only Done commits the choice to InitiatedId and the label; Cancel or
                    // touching outside leaves both unchanged.
                    InitiatedId = leaveitem.Id;
                    txtInitiatedByValue.Text = leaveitem.Name;
                });

                builderSingle.SetNegativeButton(Resources.GetString(Resource.String.Data_Member_Cancel), (object s, DialogClickEventArgs args) =>
                {
                    // The lambda reads alertDialog when the button is tapped, by which time Create
                    // has assigned it below.
                    alertDialog.Dismiss();
                });
                alertDialog = builderSingle.Create();
                alertDialog.SetCanceledOnTouchOutside(true);
                alertDialog.Show();
                alertDialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
            }
            catch (Exception exceptionError)
            {
                Utility.LogException(exceptionError);
            }
        }

        // set up top bar
        private void SetUpActionBar()
        {
            try
            {
                // Colours come from Utils, then the toolbar becomes the support action bar with
                // the back arrow that OnOptionsItemSelected handles as Home.
                toolbar.SetBackgroundColor(Utils.TopNavBackgroundColor);
                toolbar.SetTitleTextColor((int)Utils.TopNavBarForegroundColor);
                SetSupportActionBar(toolbar);
                SupportActionBar.SetHomeButtonEnabled(true);
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_action_arrow_back);
                Utils.EditToolbar(toolbar, this);
            }
            catch (Exception exceptionError)
            {
                Utility.LogException(exceptionError);
            }
        }
    }
}
