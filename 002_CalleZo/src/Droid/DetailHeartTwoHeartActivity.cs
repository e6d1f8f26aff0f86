/*
 * Shows one Heart2Heart record, fetched from the server by the integer id passed in the launching
 * intent, and lets the user edit or delete it when the record says it can be edited. OnCreate
 * binds and styles the views, hides both action buttons, reads the id and starts LoadApi. OnResume
 * runs LoadApi again and attaches the button handlers, which OnPause detaches. LoadApi stores the
 * first returned record in objH2h, sets button visibility from its CanEdit flag and fills the
 * value fields, showing the initiator as "Me" or as a member name from the local store. Edit hands
 * objH2h as JSON to HeartTwoHeartActivity, and delete sends the id to the service and closes the
 * screen on success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using Android.Support.V7.Widget;
using Android.Support.Design.Widget;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;

namespace CalleZo.Droid
{
    /// <summary>
    /// The screen is locked to portrait orientation.
    /// </summary>
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class DetailHeartTwoHeartActivity : BaseActivity
    {
        /// <summary>
        /// Kept as a field because SetUpActionBar reads it after OnCreate assigns it.
        /// </summary>
        private Android.Support.V7.Widget.Toolbar toolbar;

        /// <summary>
        /// Both buttons start hidden, and only LoadApi makes them visible, once the loaded record
        /// allows editing.
        /// </summary>
        private Button btnDelete, btnEdit;

        /// <summary>
        /// The value views are fields because LoadApi fills them later, while the matching label
        /// views stay local to OnCreate.
        /// </summary>
        private TextView txtMemberNameValue, txtTopicConversationValue, txtLocationValue,
                         txtInitiatedByValue;

        /// <summary>
        /// Holds the record from the last successful LoadApi and stays null until one succeeds;
        /// BtnEdit_Click serializes whatever it holds at that moment.
        /// </summary>
        Heart2Heart objH2h;
        /// <summary>
        /// Read from the "RefId" intent extra and used both to fetch and to delete the record.
        /// </summary>
        int RefId;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                // The layout must be inflated before any FindViewById lookup, or every lookup
                // returns null.
                SetContentView(Resource.Layout.deatil_heart_two_heart);

                //Get Controls
                toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
                TextView txtDetail = FindViewById<TextView>(Resource.Id.txtDetail);

                // Needs toolbar assigned just above, and SupportActionBar exists only after
                // SetUpActionBar calls SetSupportActionBar, so the title line must come after this
                // call.
                SetUpActionBar();
                // The toolbar title is cleared because the heading is shown in txtDetail instead.
                SupportActionBar.Title = string.Empty;

                txtDetail.Text = Resources.GetString(Resource.String.detail);

                TextView txtMemberName = FindViewById<TextView>(Resource.Id.txtMemberName);
                txtMemberNameValue = FindViewById<TextView>(Resource.Id.txtMemberNameValue);
                TextView txtTopicConversation = FindViewById<TextView>(Resource.Id.txtTopicConversation);
                txtTopicConversationValue = FindViewById<TextView>(Resource.Id.txtTopicConversationValue);
                TextView txtLocation = FindViewById<TextView>(Resource.Id.txtLocation);
                txtLocationValue = FindViewById<TextView>(Resource.Id.txtLocationValue);
                TextView txtInitiatedBy = FindViewById<TextView>(Resource.Id.txtInitiatedBy);
                txtInitiatedByValue = FindViewById<TextView>(Resource.Id.txtInitiatedByValue);

                btnDelete = FindViewById<Button>(Resource.Id.btnDelete);
                btnEdit = FindViewById<Button>(Resource.Id.btnEdit);

                //Set Fonts
                txtMemberName.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtMemberNameValue.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtTopicConversation.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtTopicConversationValue.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtLocation.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtLocationValue.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtInitiatedBy.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtInitiatedByValue.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtInitiatedByValue.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);


                btnDelete.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                btnEdit.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);

                txtDetail.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);


                // Hiding the buttons until data arrives keeps a record that cannot be edited from
                // ever showing them.
                btnDelete.Visibility = ViewStates.Gone;
                btnEdit.Visibility = ViewStates.Gone;

                // A missing extra falls back to id 0 and to not received.
                RefId = Intent.GetIntExtra("RefId", 0);
                bool isReceived = Intent.GetBooleanExtra("Received", false);

                if (isReceived == true)
                {
                    btnDelete.Visibility = ViewStates.Gone;
                    btnEdit.Visibility = ViewStates.Gone;
                }
                // LoadApi is async void, so OnCreate returns at its first await while the fetch
                // goes on.
                LoadApi();
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, "DetailHeartTwoHeartActivity", "OnCreate", 73);
            }
        }

        protected override void OnResume()
        {
            try
            {
                base.OnResume();
				// The record is fetched again on every resume, so returning from the edit screen
				// shows the saved values.
				LoadApi();
                // Attaching here and detaching in OnPause keeps exactly one subscription per
                // button while the screen is in front.
                btnDelete.Click += BtnDelete_Click;
                btnEdit.Click += BtnEdit_Click;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, "DetailHeartTwoHeartActivity", "OnResume", 89);
            }
        }

        protected override void OnPause()
        {
            try
            {
                base.OnPause();
                // Pairs with the subscriptions added in OnResume.
                btnDelete.Click -= BtnDelete_Click;
                btnEdit.Click -= BtnEdit_Click;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, "DetailHeartTwoHeartActivity", "OnPause", 103);
            }
        }

        public override void OnBackPressed()
        {
            try
            {
                base.OnBackPressed();
                // The exit animation is applied after Finish so this screen's departure is
                // animated.
                Finish();
                Utils.ExitAnim(this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, "DetailHeartTwoHeartActivity", "OnBackPressed", 116);
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                switch (item.ItemId)
                {
                    // The toolbar's up arrow is routed through OnBackPressed so it closes the
                    // screen with the same animation as the back key.
                    case Android.Resource.Id.Home:
                        OnBackPressed();
                        return true;
                }
                return base.OnOptionsItemSelected(item);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, "DetailHeartTwoHeartActivity", "OnOptionsItemSelected", 134);
                // If handling throws, the item still goes to the base implementation.
                return base.OnOptionsItemSelected(item);
            }

        }

        void BtnEdit_Click(object sender, EventArgs e)
        {
            try
            {

                // Opens HeartTwoHeartActivity in edit mode with the current record as JSON under
                // "H2H".
                Intent intent = new Intent(this, typeof(HeartTwoHeartActivity));
                intent.PutExtra("IsEdit", true);
                intent.PutExtra("H2H", JsonConvert.SerializeObject(objH2h));
                StartActivity(intent);
                Utils.EnterAnim(this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, "DetailHeartTwoHeartActivity", "BtnEdit_Click", 150);
            }

        }

        /// <summary>
        /// Being an async void event handler, any exception has to be caught here, since nothing
        /// awaits it.
        /// </summary>
        async void BtnDelete_Click(object sender, EventArgs e)
        {

            try
            {
                using (Heart2HeartService objSpecificAsk = new Heart2HeartService())
                {
                    // The loading indicator is shown before the await and dismissed after it; the
                    // catch block also dismisses it, so a thrown call does not leave it on screen.
                    LoadingIndicator.Instance.Show(this, Resources.GetString(Resource.String.pleasewait));
                    var respoce = await objSpecificAsk.DeleteHeart2Heart(RefId);
                    LoadingIndicator.Instance.Dismiss();

                    // A null response shows nothing and leaves the screen open.
                    if (respoce != null)
                    {
                        if (respoce.Status == StatusType.Success)
                        {
                            Utils.ToastMessage(this, Resources.GetString(Resource.String.H2H_Reommend_Delete));
                            // After a successful delete the record no longer exists, so the screen
                            // closes itself.
                            OnBackPressed();
                        }
                        else
                        {
                            Utils.CustomToast(this, respoce.ErrorMessage);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoadingIndicator.Instance.Dismiss();
                Utility.LogException(ex, "DetailHeartTwoHeartActivity", "BtnDelete_Click", 181);
            }
        }

        private async void LoadApi()
        {
            try
            {
                // With no network the screen reports it and closes without calling the service.
                if (!Utils.IsNetworkAvailable)
                {
                    Utils.CustomToast(this, Resources.GetString(Resource.String.No_Network));
                    OnBackPressed();
                    return;
                }
                using (Heart2HeartService objSpecificAsk = new Heart2HeartService())
                {
                    LoadingIndicator.Instance.Show(this, Resources.GetString(Resource.String.pleasewait));
                    // The service object is disposed by the using block once the awaited call
                    // finishes.
                    var responce = await objSpecificAsk.GetHeart2Heart(RefId);
                    LoadingIndicator.Instance.Dismiss();
                    if (responce != null)
                    {
                        if (responce.Status == StatusType.Success)
                        {
                            // Result is turned into a string and parsed as a list; only its first
                            // element is used.
                            var list = responce.Result.ToString().Deserialize<List<Heart2Heart>>();
                            if (list.Count > 0)
                            {
                                objH2h = list[0];
                                // The server's CanEdit flag sets whether edit and delete are
                                // offered, overriding the hidden state set in OnCreate.
                                if (!objH2h.CanEdit)
                                {
                                    btnDelete.Visibility = ViewStates.Gone;
                                    btnEdit.Visibility = ViewStates.Gone;
                                }
                                else
                                {
                                    btnDelete.Visibility = ViewStates.Visible;
                                    btnEdit.Visibility = ViewStates.Visible;
                                }

                                txtMemberNameValue.Text = objH2h.MemberUserName;
                                txtLocationValue.Text = objH2h.Location;
                                txtTopicConversationValue.Text = objH2h.Topic;
                                // When the initiator id matches the signed-in user, the localized
                                // "Me" text is shown instead of a name.
                                if (Settings.User.Id.Equals(objH2h.InitiatedBy))
                                {
                                    txtInitiatedByValue.Text = Resources.GetString(Resource.String.Me);
                                }
                                else
                                {
                                    // Takes the locally stored members of the user's chapter,
                                    // leaving out the user, then narrows them to the initiator and
                                    // shows the first match's name.
                                    var objMembers = SQLClient<Member>.Instance.GetAll().Where(x => !x.Id.Equals(Settings.User.Id) && x.ChapterId.Equals(Settings.User.ChapterId)).ToList();
                                    objMembers = objMembers.Where(x => x.Id.Equals(objH2h.InitiatedBy)).ToList();
                                    txtInitiatedByValue.Text = objMembers[0].Name;
                                }
                            }
                            else
                            {
                                // An empty list raises an alert whose OK button, through OkClick,
                                // closes the screen.
                                Utils.ShowAlert(this, "", Resources.GetString(Resource.String.You_dont_have_state_specific_ask_detail), "", OkClick, Resources.GetString(Resource.String.Ok));
                            }
                        }
                        else
                        {
                            // A failed status shows the server's error message and leaves the
                            // screen.
                            Utils.CustomToast(this, responce.ErrorMessage);
                            OnBackPressed();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, "DetailHeartTwoHeartActivity", "LoadApi", 247);
            }
        }

        /// <summary>
        /// Callback for the empty-result alert; only a true argument closes the screen.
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
                Utility.LogException(ex, "DetailHeartTwoHeartActivity", "OkClick", 262);
            }
        }

        private void SetUpActionBar()
        {
            try
            {
                // Colors come from shared Utils values so this toolbar matches the other screens'
                // top bars.
                toolbar.SetBackgroundColor(Utils.TopNavBackgroundColor);
                toolbar.SetTitleTextColor((int)Utils.TopNavBarForegroundColor);
                SetSupportActionBar(toolbar);
                SupportActionBar.SetHomeButtonEnabled(true);
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                // Replaces the default up arrow with the app's own back icon.
                SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.backarrow_topnav_icons);
                Utils.EditToolbar(toolbar, this);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex, "DetailHeartTwoHeartActivity", "SetUpActionBar", 280);
            }
        }
    }
}
