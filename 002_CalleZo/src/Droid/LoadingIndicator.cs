/*
 * Wraps AndHUD's shared progress overlay behind one lazily created shared instance, so callers
 * show a loading message on an activity and later dismiss it. Show uses a localized label when the
 * title is null or empty, and skips activities that are finishing. Both methods log any exception
 * through Utility and swallow it.
 */
using System;
using Android.App;
using AndroidHUD;

namespace CalleZo.Droid
{
    public class LoadingIndicator
    {
        private Activity _context;
        public static LoadingIndicator _instance;

        public LoadingIndicator()
        {
        }

        /// <summary>
        /// Creates the instance on first read. The public setter and the public field both let
        /// callers replace it.
        /// </summary>
        public static LoadingIndicator Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new LoadingIndicator();
                    return _instance;
                }
                else
                    return _instance;
            }
            set
            {
                _instance = value;
            }
        }

        public void Show(Activity context, string title = null)
        {
            try
            {
                _context = context;
                if (string.IsNullOrEmpty(title))
                {
                    title = context.Resources.GetString(Resource.String.LoadingLabel);
                }

                // A finishing activity gets no overlay.
                if (_context != null && !_context.IsFinishing)
                {
                    AndHUD.Shared.Show(_context, title);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);

            }
        }


        public void Dismiss()
        {
            try
            {
                // Acts on AndHUD's shared overlay, not on the activity stored by Show.
                AndHUD.Shared.Dismiss();

            }
            catch (Exception ex)
            {
                Utility.LogException(ex);

            }
        }
    }
}
