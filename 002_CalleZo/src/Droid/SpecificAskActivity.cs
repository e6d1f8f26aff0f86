/*
 * Collects a request of one of three kinds, held in _SpecificType as an int of SpecificAskType: a
 * specific ask with name, designation, company and location, a general ask, or an offering, each
 * with a comment. Taps on the Specific Ask and Offering rows switch tabs, and taps on the General
 * Ask row toggle IsMark. GeneralAskMark and GeneralAskUnMark then hide or show the four personal
 * fields to match. BtnSubmit_Click checks the fields the current kind needs, sends a SpecifyAsk
 * through SpecifyAskService and closes the screen on success. Click handlers are attached in
 * OnResume and removed in OnPause, after OnCreate has looked up every view.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using AToolbar = Android.Support.V7.Widget.Toolbar;

namespace CalleZo.Droid
{
  [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class SpecificAskActivity : BaseActivity
  {
    #region Global Variable
    #region Layout Design
    AToolbar toolbar;
    Button btnSubmit;
    TextView txtSpecifingAsk, txtOffering, txtGeneralAsk, txtName,
    txtDesignation, txtCompanyName, txtLocation;
    EditText edtName, edtDesignation, edtCompanyName, edtLocation, edtComment;
    LinearLayout lnrSpecifingAsk, lnrOffering, LnrGeneralAsk;
    ImageView imgApproved, imgSpecificTik, imgOfferingTik;
    #endregion

    /// <summary>
    /// Remembers the General Ask checkbox. LnrOffering_Click leaves it unchanged, so returning to
    /// the Specific Ask tab restores the earlier choice.
    /// </summary>
    bool IsMark = false;
    /// <summary>
    /// This is the current request kind; it decides which fields BtnSubmit_Click requires and is
    /// sent as SpecifyAskType. It starts as SpecificAsk, so all four personal fields are required
    /// until a tab or the checkbox changes it.
    /// </summary>
    int _SpecificType = (int)SpecificAskType.SpecificAsk;
    #endregion--------------------------------------------------------------

    #region FunctionalBehaviour
    #region OnCreate
    protected override void OnCreate(Bundle savedInstanceState)
    {
      try
      {
        // OnCreate only looks up views and sets typefaces; handlers are attached later in
        // OnResume, which relies on every field assigned here.
        base.OnCreate(savedInstanceState);
        SetContentView(Resource.Layout.SpecificAsk);
        toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
        TextView SpecificAsk = FindViewById<TextView>(Resource.Id.toolbar_title);
        //Top Nav Bar
        SetUpActionBar();
        SupportActionBar.Title = string.Empty;
        SpecificAsk.Text = Resources.GetString(Resource.String.NewAsk);

        txtName = FindViewById<TextView>(Resource.Id.txtName);
        edtName = FindViewById<EditText>(Resource.Id.edtName);
        txtDesignation = FindViewById<TextView>(Resource.Id.txtDesignation);
        edtDesignation = FindViewById<EditText>(Resource.Id.edtDesignation);
        txtCompanyName = FindViewById<TextView>(Resource.Id.txtCompanyName);
        edtCompanyName = FindViewById<EditText>(Resource.Id.edtCompanyName);
        txtLocation = FindViewById<TextView>(Resource.Id.txtLocation);
        edtLocation = FindViewById<EditText>(Resource.Id.edtLocation);

        TextView txtComment = FindViewById<TextView>(Resource.Id.txtComment);
        edtComment = FindViewById<EditText>(Resource.Id.edtComment);
        btnSubmit = FindViewById<Button>(Resource.Id.btnSubmit);

        txtSpecifingAsk = FindViewById<TextView>(Resource.Id.txtSpecifingAsk);
        txtOffering = FindViewById<TextView>(Resource.Id.txtOffering);
        txtGeneralAsk = FindViewById<TextView>(Resource.Id.txtGeneralAsk);

        imgApproved = FindViewById<ImageView>(Resource.Id.imgApproved);
        imgSpecificTik = FindViewById<ImageView>(Resource.Id.imgSpecificTik);
        imgOfferingTik = FindViewById<ImageView>(Resource.Id.imgOfferingTik);

        lnrSpecifingAsk = FindViewById<LinearLayout>(Resource.Id.lnrSpecifingAsk);
        lnrOffering = FindViewById<LinearLayout>(Resource.Id.lnrOffering);
        LnrGeneralAsk = FindViewById<LinearLayout>(Resource.Id.LnrGeneralAsk);

        //Fonts
        txtName.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);
        edtName.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);
        txtDesignation.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);
        edtDesignation.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);
        txtCompanyName.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);
        edtCompanyName.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);
        txtLocation.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);
        edtLocation.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);
        txtComment.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);
        edtComment.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);
        btnSubmit.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
        SpecificAsk.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
        txtSpecifingAsk.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
        txtOffering.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
        txtGeneralAsk.SetTypeface(FontFactory.GetRobotoRegular(this), TypefaceStyle.Normal);


      }
      catch (System.Exception ex)
      {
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
        // Handlers are added here and removed in OnPause, so each view holds at most one
        // subscription at a time. A missing removal would make one tap run its handler once per
        // resume.
        btnSubmit.Click += BtnSubmit_Click;
        lnrSpecifingAsk.Click += LnrSpecifingAsk_Click;
        lnrOffering.Click += LnrOffering_Click;
        LnrGeneralAsk.Click += LnrGeneralAsk_Click;

      }
      catch (System.Exception ex)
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
        btnSubmit.Click -= BtnSubmit_Click;
        lnrSpecifingAsk.Click -= LnrSpecifingAsk_Click;
        lnrOffering.Click -= LnrOffering_Click;
        LnrGeneralAsk.Click -= LnrGeneralAsk_Click;
      }
      catch (System.Exception ex)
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
        // The up arrow goes through OnBackPressed so it closes the screen the same way as the back
        // button.
        if (id == Android.Resource.Id.Home)
        {
          OnBackPressed();
          return true;
        }


        return base.OnOptionsItemSelected(item);
      }
      catch (System.Exception ex)
      {
        Utility.LogException(ex);
        return base.OnOptionsItemSelected(item);
      }
    }
    #endregion

    #region OnBackPressed
    public override void OnBackPressed()
    {
      try
      {
        // Finish closes the activity after the base back handling, and Utils.ExitAnim is called
        // for the exit transition. A successful submit also comes through here.
        base.OnBackPressed();
        Finish();
        Utils.ExitAnim(this);
      }
      catch (System.Exception ex)
      {
        Utility.LogException(ex);
      }
    }
    #endregion

    #region Btn_Submit
    /// <summary>
    /// The outer try logs anything thrown before or around the request. The inner try also
    /// dismisses the loading indicator, since the exception is raised while it is showing.
    /// </summary>
    async void BtnSubmit_Click(object sender, EventArgs e)
    {
      try
      {
        // The network check comes first, so an offline tap shows a toast without validating or
        // building the request.
        if (Utils.IsNetworkAvailable == false)
        {
          Utils.CustomToast(this, Resources.GetString(Resource.String.TurnOnInternet));
          return;
        }
        // Only a specific ask needs the personal fields. Checks stop at the first empty one, so
        // each tap shows at most one message, built from FieldRequired and the lowercased field
        // label. IsNullOrEmpty lets whitespace-only text through.
        if (_SpecificType == (int)SpecificAskType.SpecificAsk)
        {
          if (string.IsNullOrEmpty(edtName.Text))
          {
            Utils.ToastMessage(this, string.Format(Resources.GetString(Resource.String.FieldRequired), Resources.GetString(Resource.String.Name).ToLower()));
            return;
          }

          if (string.IsNullOrEmpty(edtDesignation.Text))
          {
            Utils.ToastMessage(this, string.Format(Resources.GetString(Resource.String.FieldRequired), Resources.GetString(Resource.String.Desiganation).ToLower()));
            return;
          }
          if (string.IsNullOrEmpty(edtCompanyName.Text))
          {
            Utils.ToastMessage(this, string.Format(Resources.GetString(Resource.String.FieldRequired), Resources.GetString(Resource.String.CompanyName).ToLower()));
            return;
          }
          if (string.IsNullOrEmpty(edtLocation.Text))
          {
            Utils.ToastMessage(this, string.Format(Resources.GetString(Resource.String.FieldRequired), Resources.GetString(Resource.String.Location).ToLower()));
            return;
          }

        }

        // The comment is required for every kind, including general asks and offerings.
        if (string.IsNullOrEmpty(edtComment.Text))
        {
          Utils.ToastMessage(this, string.Format(Resources.GetString(Resource.String.FieldRequired), Resources.GetString(Resource.String.Comment).ToLower()));
          return;
        }
        SpecifyAsk objSpecifyAsk = new SpecifyAsk();
        // For general asks and offerings the personal properties stay unset, even if the hidden
        // fields still hold text typed earlier.
        if (_SpecificType == (int)SpecificAskType.SpecificAsk)
        {
          objSpecifyAsk.Name = edtName.Text;
          objSpecifyAsk.Designation = edtDesignation.Text;
          objSpecifyAsk.Companyname = edtCompanyName.Text;
          objSpecifyAsk.Location = edtLocation.Text;
        }

        objSpecifyAsk.Comment = edtComment.Text;
        objSpecifyAsk.SpecifyAskType = _SpecificType;
        try
        {
          using (SpecifyAskService objSpecificAsk = new SpecifyAskService())
          {

            // The indicator is shown before the await and dismissed right after it returns; the
            // catch below dismisses it too when the call throws.
            LoadingIndicator.Instance.Show(this, Resources.GetString(Resource.String.UnderProcess));
            JResponse jResponse = await objSpecificAsk.SpecifyAsk(objSpecifyAsk);
            LoadingIndicator.Instance.Dismiss();
            // A null response only dismisses the indicator: no message is shown and the screen
            // stays open.
            if (jResponse != null)
            {
              if (jResponse.Status == StatusType.Success)
              {
                Utils.CustomToast(this, Resources.GetString(Resource.String.MessageSentSuccessfully));
                // On success the screen closes through the same path as the back button.
                OnBackPressed();
              }
              else
              {
                // Otherwise the response's ErrorMessage is shown, and the form keeps its input for
                // another attempt.
                Utils.CustomToast(this, jResponse.ErrorMessage);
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
      catch (System.Exception ex)
      {
        Utility.LogException(ex);
      }

    }
    #endregion

    #region LnrSpecifingAsk_Click

    /// <summary>
    /// Selects the Specific Ask tab: it restyles both tabs, shows the Offering and General Ask
    /// rows, then lets IsMark decide the kind. For example, after General Ask was ticked, a visit
    /// to Offering and back finds IsMark true, so the fields stay hidden and the kind returns to
    /// GeneralAsk rather than SpecificAsk.
    /// </summary>
    void LnrSpecifingAsk_Click(object sender, EventArgs e)
    {
      try
      {
        txtSpecifingAsk.SetTextColor(Resources.GetColor(Resource.Color._152152152));
        lnrSpecifingAsk.SetBackgroundResource(Resource.Drawable.TitleBorders);
        imgSpecificTik.Visibility = ViewStates.Visible;
        txtOffering.SetTextColor(Resources.GetColor(Resource.Color._BlackTansparent));
        // Resource id 0 clears the background, removing the TitleBorders highlight from the tab
        // that is not selected.
        lnrOffering.SetBackgroundResource(0);
        imgOfferingTik.Visibility = ViewStates.Gone;
        lnrOffering.Visibility = ViewStates.Visible;
        LnrGeneralAsk.Visibility = ViewStates.Visible;
        _SpecificType = (int)SpecificAskType.SpecificAsk;
        if (IsMark)
        {
          GeneralAskMark();
          _SpecificType = (int)SpecificAskType.GeneralAsk;
        }
        else
        {
          GeneralAskUnMark();
        }
      }
      catch (System.Exception ex)
      {
        Utility.LogException(ex);
      }
    }
    #endregion

    #region LnrOffering_Click

    /// <summary>
    /// Selects Offering: the General Ask row is hidden and the personal fields are hidden too, but
    /// IsMark is left as it was, so only _SpecificType records the switch.
    /// </summary>
    void LnrOffering_Click(object sender, EventArgs e)
    {
      try
      {
        txtOffering.SetTextColor(Resources.GetColor(Resource.Color._152152152));
        lnrOffering.SetBackgroundResource(Resource.Drawable.TitleBorders);
        imgOfferingTik.Visibility = ViewStates.Visible;
        txtSpecifingAsk.SetTextColor(Resources.GetColor(Resource.Color._BlackTansparent));
        lnrSpecifingAsk.SetBackgroundResource(0);
        imgSpecificTik.Visibility = ViewStates.Gone;
        LnrGeneralAsk.Visibility = ViewStates.Gone;
        // This also sets the ticked image while the row is hidden; LnrSpecifingAsk_Click restores
        // the unticked image through GeneralAskUnMark when IsMark is false.
        GeneralAskMark();
        _SpecificType = (int)SpecificAskType.Offering;

      }
      catch (System.Exception ex)
      {
        Utility.LogException(ex);
      }
    }
    #endregion

    #region LnrGeneralAsk_Click

    /// <summary>
    /// Toggles the checkbox. The row is Gone while Offering is selected, and a Gone view receives
    /// no taps, so this only switches between SpecificAsk and GeneralAsk.
    /// </summary>
    void LnrGeneralAsk_Click(object sender, EventArgs e)
    {
      try
      {
        if (IsMark)
        {
          GeneralAskUnMark();

          _SpecificType = (int)SpecificAskType.SpecificAsk;

          IsMark = false;
        }
        else
        {
          GeneralAskMark();
          _SpecificType = (int)SpecificAskType.GeneralAsk;
          IsMark = true;
        }
      }
      catch (System.Exception ex)
      {
        Utility.LogException(ex);
      }
    }
    #endregion

    #region GeneralAskMark
    /// <summary>
    /// Shows the ticked image and hides the four label and field pairs; Gone also frees their space
    /// in the layout. The edit texts keep their text while hidden.
    /// </summary>
    void GeneralAskMark()
    {
      try
      {
        imgApproved.SetImageResource(Resource.Drawable.Mark);
        txtName.Visibility = ViewStates.Gone;
        edtName.Visibility = ViewStates.Gone;
        txtDesignation.Visibility = ViewStates.Gone;
        edtDesignation.Visibility = ViewStates.Gone;
        txtCompanyName.Visibility = ViewStates.Gone;
        edtCompanyName.Visibility = ViewStates.Gone;
        txtLocation.Visibility = ViewStates.Gone;
        edtLocation.Visibility = ViewStates.Gone;

      }
      catch (System.Exception ex)
      {
        Utility.LogException(ex);
      }
    }
    #endregion----------------------------------------

    #region GeneralAskUnMark
    /// <summary>
    /// Reverses GeneralAskMark: the unticked image returns and all four pairs are visible again,
    /// with any earlier text intact.
    /// </summary>
    void GeneralAskUnMark()
    {
      try
      {

        imgApproved.SetImageResource(Resource.Drawable.unmark);
        txtName.Visibility = ViewStates.Visible;
        edtName.Visibility = ViewStates.Visible;
        txtDesignation.Visibility = ViewStates.Visible;
        edtDesignation.Visibility = ViewStates.Visible;
        txtCompanyName.Visibility = ViewStates.Visible;
        edtCompanyName.Visibility = ViewStates.Visible;
        txtLocation.Visibility = ViewStates.Visible;
        edtLocation.Visibility = ViewStates.Visible;

      }
      catch (System.Exception ex)
      {
        Utility.LogException(ex);
      }

    }
    #endregion----------------------------------------

    #region SetUpActionBar
    void SetUpActionBar()
    {
      try
      {
        toolbar.SetBackgroundColor(Utils.TopNavBackgroundColor);
        toolbar.SetTitleTextColor((int)Utils.TopNavBarForegroundColor);
        SetSupportActionBar(toolbar);
        SupportActionBar.SetHomeButtonEnabled(true);
        SupportActionBar.SetDisplayHomeAsUpEnabled(true);
        // Uses the backbutton drawable for the up arrow; taps on it arrive in
        // OnOptionsItemSelected as Android.Resource.Id.Home.
        SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.backbutton);
        Utils.EditToolbar(toolbar, this);

      }
      catch (Exception ex)
      {
        Utility.LogException(ex);
      }
    }
    #endregion
    #endregion
  }
}
