/*
 * Android screen for adding a new user address or editing and deleting an existing one. OnCreate
 * binds the views and reads an optional "AddressData" intent extra into _address. OnResume
 * attaches the handlers and, when _address is set, fills the form and switches to update mode.
 * Typing in the search field sends the text to UserService.SearchLocation and lists the results;
 * SearchAddAddress copies a chosen LocationResult into the form. Save and Update share one handler
 * that validates the fields and calls AddUpdateAddress, while Delete asks for confirmation before
 * calling DeleteAddresses; a successful call closes the screen.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using CalleZo.Droid.Adapter;
using CalleZo.Models;
using System;
using System.Timers;
using Android.Views.InputMethods;
using Android.Support.V7.Widget;
using Android.Webkit;
using Android.Text;
using Android.Graphics;

namespace CalleZo.Droid
{
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class AddAddressActivity : BaseActivity
    {
        Android.Support.V7.Widget.Toolbar toolbar;
        private Button btnSave, btnDelete, btnUpdate;
        LinearLayout lnrCustomeAddress, LnrUpdatedButtons, lnrSearchView, lnrSearch;
        EditText edtAPTBuildings, edtStreetAddress, edtCity, edtZipCode;
        /// <summary>
        /// Null means add mode; it is set from the intent extra in OnCreate or replaced by
        /// SearchAddAddress, and BtnSave_Click reads its AddressId.
        /// </summary>
        public AddressModel _address;
        TextView txtTitleToolbar;
        ImageView imgClose;
        EditText edtSearchView;
        /// <summary>
        /// Holds the latest non-empty search text, which SearchLocation reads instead of taking a
        /// parameter.
        /// </summary>
        string searchBar;
        ScrollView scrollViewCustomeAddress;
        ProgressBar progressBarSearch;
        RelativeLayout relSearchView;
        RecyclerView recyclerViewSearch;
        AddAddressSearchAdapter addaddresssearchadapter;
        /// <summary>
        /// View lookups must succeed before the font and handler setup that follows. Any exception
        /// is logged, and the activity stays open with whatever was set before the failure.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.AddAddress);

                toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar_address);
                txtTitleToolbar = FindViewById<TextView>(Resource.Id.txt_title);
                // Needs toolbar from the line above, because it installs it as the support action
                // bar.
                SetUpActionBar();
                // The action bar title is emptied because txtTitleToolbar shows the title instead,
                // and OnResume changes that text in update mode.
                SupportActionBar.Title = string.Empty;
                txtTitleToolbar.Text = Resources.GetString(Resource.String.titleAddAddress);

                lnrCustomeAddress = FindViewById<LinearLayout>(Resource.Id.lnrCustomeAddress);

                TextView txtAPTBuildings = FindViewById<TextView>(Resource.Id.txtAPTBuildings);
                edtAPTBuildings = FindViewById<EditText>(Resource.Id.edtAPTBuildings);

                TextView txtStreetAddress = FindViewById<TextView>(Resource.Id.txtStreetAddress);
                edtStreetAddress = FindViewById<EditText>(Resource.Id.edtStreetAddress);

                TextView txtCity = FindViewById<TextView>(Resource.Id.txtCity);
                edtCity = FindViewById<EditText>(Resource.Id.edtCity);

                TextView txtZipCode = FindViewById<TextView>(Resource.Id.txtZipCode);
                edtZipCode = FindViewById<EditText>(Resource.Id.edtZipCode);

                LnrUpdatedButtons = FindViewById<LinearLayout>(Resource.Id.LnrUpdatedButtons);
                btnSave = FindViewById<Button>(Resource.Id.btnSave);
                btnDelete = FindViewById<Button>(Resource.Id.btnDelete);
                btnUpdate = FindViewById<Button>(Resource.Id.btnUpdate);

                TextView txtUpdateAddress = FindViewById<TextView>(Resource.Id.txtUpdateAddress);

                lnrSearchView = FindViewById<LinearLayout>(Resource.Id.lnrSearchView);              
                TextView txtEditSearch = FindViewById<TextView>(Resource.Id.txtEditSearch);
                imgClose = FindViewById<ImageView>(Resource.Id.imgClose);
                edtSearchView = FindViewById<EditText>(Resource.Id.edtSearchView);
                lnrSearch = FindViewById<LinearLayout>(Resource.Id.lnrSearch);

                scrollViewCustomeAddress = FindViewById<ScrollView>(Resource.Id.scrollViewCustomeAddress);
                progressBarSearch = FindViewById<ProgressBar>(Resource.Id.progressBarSearch);
                relSearchView = FindViewById<RelativeLayout>(Resource.Id.relSearchView);
                recyclerViewSearch = FindViewById<RecyclerView>(Resource.Id.recyclerViewSearch);
                // A RecyclerView shows no items until it has a layout manager, so this is set
                // before SearchLocation attaches an adapter.
                recyclerViewSearch.SetLayoutManager(new LinearLayoutManager(this));
                txtAPTBuildings.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                edtAPTBuildings.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtStreetAddress.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                edtStreetAddress.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtCity.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                edtCity.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtZipCode.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                edtZipCode.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                btnSave.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                btnDelete.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                btnUpdate.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                txtUpdateAddress.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtEditSearch.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                edtSearchView.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);


                // OnResume uses a non-null result to decide that the screen is editing an existing
                // address.
                _address = this.Intent.GetStringExtra("AddressData").Deserialize<AddressModel>();


            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }

        }
        /// <summary>
        /// Handlers are added here and removed in OnPause, so each pause and resume cycle leaves
        /// exactly one subscription per event.
        /// </summary>
        protected override void OnResume()
        {
            try
            {
                base.OnResume();
                btnSave.Click += BtnSave_Click;
                btnDelete.Click += BtnDelete_Click;
                // Update and Save share one handler. What makes the request an update is the
                // AddressId taken from _address.
                btnUpdate.Click += BtnSave_Click;
                lnrSearchView.Click += LnrSearchView_Click;
                imgClose.Click += ImgClose_Click;
                edtSearchView.TextChanged += EdtSearchView_TextChanged;
               
              

                // Runs on every resume, so the fields are refilled from _address each time the
                // activity returns to the foreground.
                if (_address != null)
                {                 
                    edtAPTBuildings.Text = _address.Address1;
                    edtStreetAddress.Text = _address.Address2;
                    edtCity.Text = _address.City;
                    // ZipCode is numeric here, so a zip of 0 is shown as "0". SearchAddAddress
                    // shows an empty field in that case instead.
                    edtZipCode.Text = _address.ZipCode.ToString();

                    txtTitleToolbar.Text = Resources.GetString(Resource.String.titleUpdateAddress);
                    LnrUpdatedButtons.Visibility = ViewStates.Visible;
                    btnSave.Visibility = ViewStates.Gone;
                }

            }
            catch (Exception ex)
            {
                Utility.LogException(ex);

            }
        }
        /// <summary>
        /// The handlers removed here must be the same method groups that OnResume added; otherwise
        /// the removal does nothing.
        /// </summary>
        protected override void OnPause()
        {
            try
            {
                base.OnPause();
                btnSave.Click -= BtnSave_Click;
                btnDelete.Click -= BtnDelete_Click;
                btnUpdate.Click -= BtnSave_Click;
                lnrSearchView.Click -= LnrSearchView_Click;
                imgClose.Click -= ImgClose_Click;
                edtSearchView.TextChanged -= EdtSearchView_TextChanged;
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }


        /// <summary>
        /// Swaps the collapsed search row for the editable search field, then focuses it and opens
        /// the soft keyboard on it.
        /// </summary>
        private void LnrSearchView_Click(object sender, EventArgs e)
        {
            try
            {
                lnrSearchView.Visibility = ViewStates.Gone;
                relSearchView.Visibility = ViewStates.Visible;
                edtSearchView.RequestFocus();
                InputMethodManager imm = (InputMethodManager)GetSystemService(Android.Content.Context.InputMethodService);
                imm.ShowSoftInput(edtSearchView, ShowFlags.Implicit);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Works in two steps. A tap with text only clears the field, and that change fires
        /// EdtSearchView_TextChanged, which restores the form. A second tap on the now empty field
        /// collapses the search back to its row and hides the keyboard.
        /// </summary>
        private void ImgClose_Click(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(edtSearchView.Text))
                {
                    lnrSearchView.Visibility = ViewStates.Visible;
                    relSearchView.Visibility = ViewStates.Gone;
                    Utils.HideKeyboard(edtSearchView);
                }
                else
                {
                    edtSearchView.Text = string.Empty;
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Declared async void because it is an event handler, so all failures are caught and
        /// logged inside. Empty text shows the address form again; any other text hides the form,
        /// shows the results list and starts a search.
        /// </summary>
        private async void EdtSearchView_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(e.Text.ToString()))
                {
                    scrollViewCustomeAddress.Visibility = ViewStates.Visible;
                    recyclerViewSearch.Visibility = ViewStates.Gone;
                }
                else
                {
                    scrollViewCustomeAddress.Visibility = ViewStates.Gone;
                    recyclerViewSearch.Visibility = ViewStates.Visible;
                    searchBar = e.Text.ToString();
                    await SearchLocation();
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }

        }

        /// <summary>
        /// During the request the progress bar takes the close icon's place, so the user cannot
        /// clear the field mid-search. Both the normal path and the catch put the close icon back.
        /// </summary>
        private async System.Threading.Tasks.Task SearchLocation()
        {
            try
            {

                progressBarSearch.Visibility = ViewStates.Visible;
                imgClose.Visibility = ViewStates.Gone;

                using (var objservice = new UserService())
                {
                    LocationModel res = await objservice.SearchLocation(searchBar);
                    if (res != null)
                    {
                        // The adapter is created on the first non-null response and reused
                        // afterwards, so later searches only replace its items.
                        if (addaddresssearchadapter == null)
                        {
                            addaddresssearchadapter = new AddAddressSearchAdapter(this, res.Locations);
                            recyclerViewSearch.SetAdapter(addaddresssearchadapter);
                        }
                        else
                        {
                            addaddresssearchadapter.UpdateItem(res.Locations);
                        }
                    }
                    else
                    {
                        // A null response keeps the results list visible, so the list still shows
                        // the previous results.
                        scrollViewCustomeAddress.Visibility = ViewStates.Gone;
                        recyclerViewSearch.Visibility = ViewStates.Visible;
                    }
                }

                progressBarSearch.Visibility = ViewStates.Gone;
                imgClose.Visibility = ViewStates.Visible;
            }
            catch (Exception ex)
            {
                progressBarSearch.Visibility = ViewStates.Gone;
                imgClose.Visibility = ViewStates.Visible;
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Public entry point that fills the form from a selected location. It hides the results,
        /// shows the form and replaces _address with a new model holding only the two address lines
        /// and the coordinates. City and ZipCode are never set, so those fields show the defaults
        /// of a new AddressModel.
        /// </summary>
        public void SearchAddAddress(LocationResult location)
        {
            try
            {
                recyclerViewSearch.Visibility = ViewStates.Gone;
                scrollViewCustomeAddress.Visibility = ViewStates.Visible;

                AddressModel model = new AddressModel();
                model.Address1 = location.FormattedAddress;
                model.Address2 = location.NearByLocation;
                model.Latitude = location.Geometry.location.Latitude;
                model.Longitude = location.Geometry.location.Longitude;

                _address = model;
                edtAPTBuildings.Text = _address.Address1;
                edtStreetAddress.Text = _address.Address2;
                edtCity.Text = _address.City;
                // A zip of 0 is shown as an empty field. Saving is then blocked by the zip check
                // in BtnSave_Click until the user types one.
                edtZipCode.Text = _address.ZipCode == 0 ? "" : _address.ZipCode.ToString();

            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Checks run in order: network, building, street, city, zip code. The first one that fails
        /// shows its message and returns, so only one message appears per tap.
        /// </summary>
        private async void BtnSave_Click(object sender, EventArgs e)
        {
            try
            {
                if (!Utils.IsNetworkAvailable)
                {
                    Utils.CustomToast(this, Resources.GetString(Resource.String.label_error_internet_connectivity));
                    return;
                }
                else if (string.IsNullOrEmpty(edtAPTBuildings.Text))
                {
                    Utils.ToastMessage(this, Resources.GetString(Resource.String.validateAPT));
                    return;
                }
                else if (string.IsNullOrEmpty(edtStreetAddress.Text))
                {
                    Utils.ToastMessage(this, Resources.GetString(Resource.String.validateStreetAddress));
                    return;
                }
                else if (string.IsNullOrEmpty(edtCity.Text))
                {
                    Utils.ToastMessage(this, Resources.GetString(Resource.String.validateCity));
                    return;
                }
                else if (string.IsNullOrEmpty(edtZipCode.Text))
                {
                    Utils.ToastMessage(this, Resources.GetString(Resource.String.validateZipCode));
                    return;
                }
                using (var objUserService = new UserProfileService())
                {
                    AddressModel model = new AddressModel();

                    model.UserId = Settings.User.Id;
                    // A positive or existing AddressId comes from _address in update mode; in add
                    // mode 0 is sent.
                    model.AddressId = _address != null ? _address.AddressId : 0;
                    model.Address1 = edtAPTBuildings.Text;
                    model.Address2 = edtStreetAddress.Text;
                    model.City = edtCity.Text;
                    // Non-numeric input such as "12a", or a number beyond Int32 range, throws
                    // here. The catch below logs it without showing the user a message.
                    model.ZipCode = Convert.ToInt32(edtZipCode.Text);
                    // Coordinates are always sent as 0. The Latitude and Longitude that
                    // SearchAddAddress stored in _address are not copied into this model.
                    model.Latitude = 0;
                    model.Longitude = 0;

                    LoadingIndicator.Instance.Show(this, null);
                    var res = await objUserService.AddUpdateAddress(model);
                    LoadingIndicator.Instance.Dismiss();
                    // On success the screen closes through OnBackPressed. Otherwise the service's
                    // ErrorMessage is shown and the user stays on the form.
                    if (res.Status == StatusType.Success)
                    {
                        OnBackPressed();
                    }
                    else
                    {
                        Utils.CustomToast(this, res.ErrorMessage);
                        return;
                    }


                }

            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }


        /// <summary>
        /// The Delete button only becomes visible in update mode, when _address is set. The alert
        /// passes the user's choice to DeleteClicked.
        /// </summary>
        private void BtnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                Utils.ShowAlert(this,
                   Resources.GetString(Resource.String.label_confirmation),
                   Resources.GetString(Resource.String.deleteAddress),
                   Resources.GetString(Resource.String.label_questions_btnyes),
                   DeleteClicked,
                   Resources.GetString(Resource.String.label_questions_btncancel));
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Receives true for the yes button; any other choice does nothing. The request deletes by
        /// the AddressId of _address.
        /// </summary>
        private async void DeleteClicked(bool IsYes)
        {
            try
            {
                if (IsYes)
                {
                    LoadingIndicator.Instance.Show(this, null);
                    using (var objUserService = new UserProfileService())
                    {
                        JResponse response = await objUserService.DeleteAddresses(_address.AddressId);

                        LoadingIndicator.Instance.Dismiss();

                        // On success the screen closes, as after a save. On failure the service's
                        // error text is shown as a toast.
                        if (response.Status == StatusType.Success)
                        {
                            OnBackPressed();
                        }
                        else
                        {
                            Utils.CustomToast(this, response.ErrorMessage);
                            return;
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
        /// Home is the up arrow enabled in SetUpActionBar. Tapping it runs the same closing path as
        /// the back button, including the exit animation.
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
        /// Used as the single closing path after a save, after a delete and for the up arrow. It
        /// finishes the activity and then runs the exit animation from Utils.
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
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Called from OnCreate after toolbar is found. SupportActionBar is only available once
        /// SetSupportActionBar has installed the toolbar, so the home button and back arrow are
        /// configured after that call.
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
                Utility.LogException(ex);
            }
        }
    }
}
