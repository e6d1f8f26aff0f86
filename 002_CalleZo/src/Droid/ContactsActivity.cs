/*
 * Shows the device's contacts in a searchable list so the user can pick one and return it to the
 * calling screen. Loading starts in OnCreate, going through a runtime permission check on API 23
 * and above. Each loading path either binds the shared Utils.LocalPhoneBooksList cache at once and
 * refreshes it quietly through LoadAPI(false), or loads with the spinner shown. BindData is the
 * one place that swaps between the list and the empty view, and the search box filters
 * _lstContacts through it. A picked row is reported through CheckData, which reveals the save
 * item, and pressing save serializes that contact into the activity result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using Plugin.CurrentActivity;
using PushSharp.Client;
using static Android.Support.V4.Widget.SwipeRefreshLayout;

namespace CalleZo.Droid {
    /// <summary>
    /// The save action finishes with Result.Ok and a ContactSelection extra, so a caller reads the
    /// chosen contact from the activity result.
    /// </summary>
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class ContactsActivity : BaseActivity {
        private Android.Support.V7.Widget.Toolbar toolbar;
        /// <summary>
        /// The full list that the search filters against; it points either at the shared cache or
        /// at the copy made by LoadAPI.
        /// </summary>
        private List<Contacts> _lstContacts = new List<Contacts>();
        /// <summary>
        /// Collects the batches pushed through ContactsHelper.ContactData; it is only appended to
        /// while the activity lives.
        /// </summary>
        private List<Contacts> listContact = new List<Contacts>();
        private LinearLayout lnrLoader, lnrEmptyView, lnrSearchView, lnrListView, lnrSearch;
        private ListView lstMemberSelection;
        /// <summary>
        /// The save menu item, assigned in OnCreateOptionsMenu and kept hidden until CheckData
        /// records a selection.
        /// </summary>
        private IMenuItem MemberItem;
        private RelativeLayout relSearchView;
        private EditText edtSearchView;
        private View viewSearch;
        private ImageView imgClose;
        /// <summary>
        /// Request code passed to RequestPermissions and matched again in
        /// OnRequestPermissionsResult.
        /// </summary>
        private const int Requestreadcontacts = 0;
        readonly string[] PermissionsContacts = { Android.Manifest.Permission.ReadContacts };
        /// <summary>
        /// The last contact reported through CheckData, which save serializes.
        /// </summary>
        private Contacts objContact;
        /// <summary>
        /// Created on the first non-empty bind and reused afterwards through UpdateItems.
        /// </summary>
        private ContactsAdapter adapter;

        protected async override void OnCreate(Bundle savedInstanceState) {
            try {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.layout_contacts_invite);
                toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
                TextView txt_header_text = FindViewById<TextView>(Resource.Id.txt_header_text);
                // SetUpActionBar must run before the next line, because SupportActionBar only
                // exists once SetSupportActionBar has installed the toolbar.
                SetUpActionBar();
                this.SupportActionBar.Title = string.Empty;
                txt_header_text.Text = Resources.GetString(Resource.String.str_invite_friends);
                txt_header_text.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                lstMemberSelection = FindViewById<ListView>(Resource.Id.lstMemberSelection);
                lnrLoader = FindViewById<LinearLayout>(Resource.Id.lnrLoader);
                lnrEmptyView = FindViewById<LinearLayout>(Resource.Id.lnrEmptyView);
                TextView txtEmpty = FindViewById<TextView>(Resource.Id.txtEmpty);
                TextView txtPageMsg = FindViewById<TextView>(Resource.Id.txtPageMsg);
                TextView txtSearch = FindViewById<TextView>(Resource.Id.txtSearch);
                lnrSearch = FindViewById<LinearLayout>(Resource.Id.lnrSearch);
                viewSearch = FindViewById<View>(Resource.Id.viewSearch);
                relSearchView = FindViewById<RelativeLayout>(Resource.Id.relSearchView);
                lnrSearchView = FindViewById<LinearLayout>(Resource.Id.lnrSearchView);
                imgClose = FindViewById<ImageView>(Resource.Id.imgClose);
                edtSearchView = FindViewById<EditText>(Resource.Id.edtSearchView);
                lnrListView = FindViewById<LinearLayout>(Resource.Id.lnrListView);
                SwipeRefreshLayout refresher = FindViewById<SwipeRefreshLayout>(Resource.Id.contact_swipe_refresh_layout);
                refresher.SetColorSchemeResources(Utils.colorSchemes);


                LinearLayout lnrPhoneStorage = FindViewById<LinearLayout>(Resource.Id.lnrPhoneStorage);
                View viewPhoneStorage = FindViewById<View>(Resource.Id.viewPhoneStorage);
                // This screen hides the phone storage row and its divider.
                lnrPhoneStorage.Visibility = ViewStates.Gone;
                viewPhoneStorage.Visibility = ViewStates.Gone;

                txtPageMsg.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);
                txtPageMsg.Text = Resources.GetString(Resource.String.str_contact_page_message);
                txtPageMsg.SetTextColor(Utils.TopNavBackgroundColor);
                txtEmpty.Text = Strings.GetString("Frown");
                txtEmpty.SetTypeface(FontFactory.GetFontAwesome(this), TypefaceStyle.Normal);
                txtEmpty.SetTextColor(Utils.TopNavBackgroundColor);
                txt_header_text.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                // Pull-to-refresh is turned off, so reloading happens only through the permission
                // path and the search box.
                refresher.Enabled = false;


                // Android 6.0 (API 23) introduced runtime permissions, so only from that version
                // must READ_CONTACTS be checked or requested; older versions load directly.
                if ((int)Android.OS.Build.VERSION.SdkInt >= 23) {
                    PermissionDialog();
                } else {
                    // A non-empty cache is shown at once and refreshed without the loader, and
                    // LoadAPI(false) is not awaited. An empty or null cache loads with the spinner
                    // visible instead.
                    if (Utils.LocalPhoneBooksList != null && Utils.LocalPhoneBooksList.Count > 0) {
                        _lstContacts = Utils.LocalPhoneBooksList;
                        BindData(_lstContacts);
                        LoadAPI(false);
                    } else {
                        await LoadAPI();
                    }
                }

                // Binds only while the shared cache exists and is still empty, appending each
                // pushed batch to listContact and rebinding on the UI thread. Once LoadAPI has
                // filled the cache, later pushes no longer change the list.
                ContactsHelper.ContactData += (contactdata) => {
                    if (Utils.LocalPhoneBooksList != null && Utils.LocalPhoneBooksList.Count <= 0) {
                        RunOnUiThread(() => {
                            lnrLoader.Visibility = ViewStates.Gone;
                            listContact.AddRange(contactdata);
                            BindData(listContact);
                        });
                    }
                };
            } catch (Exception ex) {
                Utility.LogException(ex);
            }
        }



        /// <summary>
        /// grantResults[0] is the result for the single READ_CONTACTS permission requested in
        /// PermissionDialog.
        /// </summary>
        public async override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) {
            try {
                switch (requestCode) {
                    case Requestreadcontacts:
                        // A grant makes the same choice as OnCreate: bind the cache and refresh
                        // it, or load with the spinner.
                        if (grantResults[0] == Permission.Granted) {
                            if (Utils.LocalPhoneBooksList != null && Utils.LocalPhoneBooksList.Count > 0) {
                                _lstContacts = Utils.LocalPhoneBooksList;
                                BindData(_lstContacts);
                                LoadAPI(false);
                            } else {
                                await LoadAPI();
                            }

                        } else {
                            // User Deny Permission, So we have to close the window.
                            OnBackPressed();
                        }
                        break;
                    default:
                        break;
                }
            } catch (Exception ex) {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// If READ_CONTACTS is already granted, loads the same way as on older Android. Otherwise
        /// it makes the request, and loading continues in OnRequestPermissionsResult. It is async
        /// void, so OnCreate does not wait for it.
        /// </summary>
        private async void PermissionDialog() {
            try {
                if ((int)this.CheckSelfPermission(Android.Manifest.Permission.ReadContacts) == (int)Permission.Granted) {
                    if (Utils.LocalPhoneBooksList != null && Utils.LocalPhoneBooksList.Count > 0) {
                        _lstContacts = Utils.LocalPhoneBooksList;
                        BindData(_lstContacts);
                        LoadAPI(false);
                    } else {
                        await LoadAPI();
                    }
                } else {
                    RequestPermissions(PermissionsContacts, Requestreadcontacts);
                }
            } catch (Exception ex) {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Handlers are attached here and detached in OnPause, so each resume adds exactly one
        /// subscription and none fire while paused.
        /// </summary>
        protected override void OnResume() {
            try {
                base.OnResume();
                lnrSearchView.Click += LnrSearchView_Click;
                imgClose.Click += ImgClose_Click;
                edtSearchView.TextChanged += EdtSearchView_TextChanged;
            } catch (Exception ex) {
                Utility.LogException(ex);
            }
        }

        protected override void OnPause() {
            try {
                base.OnPause();
                lnrSearchView.Click -= LnrSearchView_Click;
                imgClose.Click -= ImgClose_Click;
                edtSearchView.TextChanged -= EdtSearchView_TextChanged;
            } catch (Exception ex) {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// MemberItem only exists after this runs; it starts hidden so save cannot be pressed
        /// before a contact is chosen.
        /// </summary>
        public override bool OnCreateOptionsMenu(IMenu menu) {
            MenuInflater.Inflate(Resource.Menu.menuSave, menu);
            MemberItem = menu.FindItem(Resource.Id.action_save);
            MemberItem.SetVisible(false);
            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item) {
            try {
                switch (item.ItemId) {
                    case Android.Resource.Id.Home:
                        OnBackPressed();
                        return true;
                    case Resource.Id.action_save:
                        // set result to invite friend
                        SetResult(Result.Ok, new Intent().PutExtra("ContactSelection", JsonConvert.SerializeObject(objContact)));
                        this.Finish();
                        return true;
                    default:
                        return base.OnOptionsItemSelected(item);
                }
            } catch (Exception ex) {
                Utility.LogException(ex);
                return base.OnOptionsItemSelected(item);
            }
        }

        public override void OnBackPressed() {
            try {
                // After the base handling, Finish and the exit animation close the screen; the
                // Home arrow and a denied permission both end up here.
                base.OnBackPressed();
                this.Finish();
                Utils.ExitAnim(this);
            } catch (Exception ex) {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Swaps the collapsed search bar for the edit box, focuses it and asks for the soft
        /// keyboard.
        /// </summary>
        private void LnrSearchView_Click(object sender, EventArgs e) {
            try {
                lnrSearchView.Visibility = ViewStates.Gone;
                relSearchView.Visibility = ViewStates.Visible;
                edtSearchView.RequestFocus();
                var inputMethodManager = (Android.Views.InputMethods.InputMethodManager)GetSystemService(Context.InputMethodService);
                inputMethodManager.ShowSoftInput(edtSearchView, Android.Views.InputMethods.ShowFlags.Implicit);
            } catch (Exception ex) {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Closing takes two steps. If there is text, the first tap only clears it, which raises
        /// TextChanged with empty text and restores the full list. A tap on an empty box collapses
        /// the search view and hides the keyboard.
        /// </summary>
        private void ImgClose_Click(object sender, EventArgs e) {
            try {
                if (string.IsNullOrEmpty(edtSearchView.Text)) {
                    lnrSearchView.Visibility = ViewStates.Visible;
                    relSearchView.Visibility = ViewStates.Gone;
                    Utils.HideKeyboard(edtSearchView);
                } else {
                    edtSearchView.Text = string.Empty;
                }
            } catch (Exception ex) {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// A non-empty query keeps contacts whose Name, Email or Company contains it, ignoring
        /// case, or whose Number contains it as a plain substring; null or empty fields are
        /// skipped. For example, the query "ann" keeps a contact named "Joanna". Emptying the box
        /// rebinds the cache and refreshes it, or reloads with the spinner if the cache is empty.
        /// </summary>
        private async void EdtSearchView_TextChanged(object sender, Android.Text.TextChangedEventArgs e) {
            try {
                if (!string.IsNullOrEmpty(edtSearchView.Text)) {
                    var lstFiltered = _lstContacts.Where(x => (!string.IsNullOrEmpty(x.Name) && x.Name.ToLower().Contains(edtSearchView.Text.ToString().ToLower())) || (!string.IsNullOrEmpty(x.Number) && x.Number.Contains(edtSearchView.Text.ToString().ToLower()))
                    || (!string.IsNullOrEmpty(x.Email) && x.Email.ToLower().Contains(edtSearchView.Text.ToString().ToLower())) || (!string.IsNullOrEmpty(x.Company) && x.Company.ToLower().Contains(edtSearchView.Text.ToString().ToLower()))).ToList();
                    BindData(lstFiltered);
                } else {
                    if (Utils.LocalPhoneBooksList != null && Utils.LocalPhoneBooksList.Count > 0) {
                        _lstContacts = Utils.LocalPhoneBooksList;
                        BindData(_lstContacts);
                        LoadAPI(false);
                    } else {
                        await LoadAPI();
                    }
                }
            } catch (Exception ex) {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Fetches contacts, keeps them in _lstContacts and replaces the shared cache's contents in
        /// place. ToList gives _lstContacts its own list, so the Clear below cannot empty it even
        /// though it may have pointed at the cache. The loader is hidden on both success and
        /// failure, and this method itself does not bind.
        /// </summary>
        private async Task LoadAPI(bool isShowLoader = true) {
            try {
                if (isShowLoader)
                    lnrLoader.Visibility = ViewStates.Visible;
                var contacts = await ContactsHelper.GetContactListAsync();
                _lstContacts = contacts.ToList();
                Utils.LocalPhoneBooksList.Clear();
                Utils.LocalPhoneBooksList.AddRange(_lstContacts);
                lnrLoader.Visibility = ViewStates.Gone;
            } catch (Exception ex) {
                lnrLoader.Visibility = ViewStates.Gone;
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// A non-empty list is bound and the list views are shown. An empty list shows the empty
        /// view and leaves the adapter's items as they were. The adapter is built on the first
        /// non-empty call, and later calls pass new items through UpdateItems.
        /// </summary>
        private void BindData(List<Contacts> lstContacts) {
            try {
                if (lstContacts.Count > 0) {
                    if (adapter == null) {
                        adapter = new ContactsAdapter(this, lstContacts);
                        lstMemberSelection.Adapter = adapter;
                        lnrListView.Visibility = ViewStates.Visible;
                        lstMemberSelection.Visibility = ViewStates.Visible;
                        lnrEmptyView.Visibility = ViewStates.Gone;
                    } else {
                        adapter.UpdateItems(lstContacts);
                        lnrListView.Visibility = ViewStates.Visible;
                        lstMemberSelection.Visibility = ViewStates.Visible;
                        lnrEmptyView.Visibility = ViewStates.Gone;
                    }
                } else {
                    lnrListView.Visibility = ViewStates.Gone;
                    lstMemberSelection.Visibility = ViewStates.Gone;
                    lnrEmptyView.Visibility = ViewStates.Visible;
                }
            } catch (Exception ex) {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Colours the toolbar, installs it as the support action bar and shows the back arrow,
        /// whose Home id OnOptionsItemSelected turns into OnBackPressed.
        /// </summary>
        void SetUpActionBar() {
            try {
                toolbar.SetBackgroundColor(Utils.TopNavBackgroundColor);
                toolbar.SetTitleTextColor((int)Utils.TopNavBarForegroundColor);
                SetSupportActionBar(toolbar);
                this.SupportActionBar.SetHomeButtonEnabled(true);
                this.SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_back);

                Utils.EditToolbar(toolbar, this);
            } catch (Exception ex) {
                Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Records the picked contact and reveals the save item. SetVisible runs first, so if the
        /// menu has not been created yet the exception is logged and the contact is not stored.
        /// </summary>
        public void CheckData(Contacts objContact) {
            try {
                this.MemberItem.SetVisible(true);
                this.objContact = objContact;
            } catch (Exception ex) {
                Utility.LogException(ex);
            }
        }
    }
}
