/*
 * Shows a meeting's QR code full screen: OnCreate reads the meeting passed as JSON in the
 * "MeetingObj" intent extra, renders its QRCode string into a bitmap, and fills in the chapter
 * name and meeting date. The cancel image, the toolbar Home item and the back key all end in
 * OnBackPressed, so every exit closes the activity with the same bottom exit animation. The cancel
 * click handler is attached in OnResume and removed in OnPause.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using System;
using ZXing;
using ZXing.Common;
using ZXing.Mobile;

namespace CalleZo.Droid
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/AppTheme")]
    public class QrCodeActivity : BaseActivity
    {
        private Meeting objMeeting;
        private ImageView imgCancel;
        private TextView txtChapter, txtMeetingDate;
        private ImageView imgQr;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.activity_qr_code);

                imgCancel = FindViewById<ImageView>(Resource.Id.imgCancel);
                txtChapter = FindViewById<TextView>(Resource.Id.txtChapter);
                txtMeetingDate = FindViewById<TextView>(Resource.Id.txtMeetingDate);
                var txtTitle = FindViewById<TextView>(Resource.Id.txtTitle);
                imgQr = FindViewById<ImageView>(Resource.Id.imgQr);

                txtChapter.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                txtMeetingDate.SetTypeface(FontFactory.GetRobotoMedium(this), TypefaceStyle.Normal);
                txtTitle.SetTypeface(FontFactory.GetRobotoLight(this), TypefaceStyle.Normal);

                // The caller must put the meeting as JSON under "MeetingObj"; if it is absent or
                // malformed, an exception lands in the catch below and the QR image and labels
                // stay unset.
                objMeeting = JsonConvert.DeserializeObject<Meeting>(Intent.GetStringExtra("MeetingObj"));

                // Encodes at 200 by 200 pixels with no quiet-zone margin, so the code fills the
                // ImageView edge to edge.
                var writer = new BarcodeWriter
                {
                    Format = BarcodeFormat.QR_CODE,
                    Options = new EncodingOptions
                    {
                        Width = 200,
                        Height = 200,
                        Margin = 0,
                    },
                };
                Bitmap rstBitmap = writer.Write(objMeeting.QRCode);
                imgQr.SetImageBitmap(rstBitmap);

                // When no current chapter is stored, the chapter label keeps whatever text the
                // layout gives it.
                if(Settings.CurrentChapter != null)
                {
                    txtChapter.Text = Settings.CurrentChapter.Name;
                }
                // Formats as a two-digit day, a two-digit month and a four-digit year, joined by
                // spaced hyphens.
                txtMeetingDate.Text = objMeeting.MeetingDate.ToString("dd - MM - yyyy");
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }

        protected override void OnResume()
        {
            try
            {
                base.OnResume();
                // Subscribing here and unsubscribing in OnPause keeps one handler attached while
                // the screen is visible; without the removal, each resume would add another and
                // one tap would run OnBackPressed several times.
                imgCancel.Click += ImgCancel_Click;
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
                imgCancel.Click -= ImgCancel_Click;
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
                // Finish is followed by the bottom exit animation, which gives this screen its
                // closing transition.
                Finish();
                Utils.ExitBottomAnim(this);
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
                var id = item.ItemId;
                // The toolbar's up arrow arrives as Android.Resource.Id.Home and is handled
                // exactly like the back key.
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

        //************************* Event *************************

        private void ImgCancel_Click(object sender, EventArgs e)
        {
            try
            {
                OnBackPressed();
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }
        }
    }
}
