using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace CalleZo
{
    /// <summary>
    /// App-wide state and helpers shared by the services and screens: the bearer token of the
    /// signed-in member, the local database and exception logging.
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// Bearer token sent by APIClient; copied from Settings.AuthToken at start and set by sign-in.
        /// </summary>
        public static string AuthToken { get; set; }

        #region Database

        /// <summary>
        /// Opens the local SQLite file and makes the table of API refresh times, which BaseService
        /// reads before the first cached call.
        /// </summary>
        public static void InitializeDatabase()
        {
            try
            {
                DataBase.Instance.Conn.CreateTable<ApiModifiedDate>();
            }
            catch (Exception ex)
            {
                LogException(ex);
            }
        }

        /// <summary>
        /// Signs the member out on this phone: the token, the stored member and every cached table
        /// are cleared. Remember-me's number and password and the tutorial flag stay.
        /// </summary>
        public static void CleanAllData()
        {
            try
            {
                AuthToken = string.Empty;
                Settings.AuthToken = string.Empty;
                Settings.IsLogin = false;
                Settings.IsForceLogin = false;
                Settings.User = null;
                Settings.Meeting = null;
                Settings.Attendance = null;
                Settings.BadgeCount = 0;
                DataBase.Instance.DeleteAllTables();
            }
            catch (Exception ex)
            {
                LogException(ex);
            }
        }

        #endregion

        #region Text

        /// <summary>
        /// The text with its first letter in capitals; empty text stays as it is.
        /// </summary>
        public static string FirstCharToUpper(string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            return char.ToUpper(text[0]) + text.Substring(1);
        }

        /// <summary>
        /// A figure with thousands separators and no decimals, as the dashboards show counts.
        /// </summary>
        public static string ToFormatNumber(this string number)
        {
            return double.TryParse(number, out var value) ? value.ToString("#,0") : number;
        }

        /// <summary>
        /// A ratio with two decimals.
        /// </summary>
        public static string ToFormatNumberData(this string number)
        {
            return double.TryParse(number, out var value) && !double.IsNaN(value) && !double.IsInfinity(value) ? value.ToString("0.00") : "0.00";
        }

        #endregion

        #region Dashboard

        /// <summary>
        /// Reads the chapter's last week close and keeps its date, from which the dashboards count.
        /// </summary>
        public static async Task GetDashboard()
        {
            try
            {
                using (var chapterService = new ChapterService())
                {
                    var response = await chapterService.GetPreviewWeekClose(Settings.ChapterId);
                    if (response != null && response.Status == StatusType.Success && response.Result != null)
                    {
                        var preview = response.Result.ToString().Deserialize<PreviewWeekClose>();
                        Settings.LastWeekClosedate = preview.WeekCloseLastTime.ToString("yyyy-MM-dd HH:mm:ss");
                    }
                }
            }
            catch (Exception ex)
            {
                LogException(ex);
            }
        }

        #endregion

        #region Logging

        /// <summary>
        /// Writes the exception to the log with where it happened; the callers pass the file,
        /// method and line themselves or get the compiler's.
        /// </summary>
        public static void LogException(this Exception ex, string filePath = null, string methodName = null, int lineNumber = 0,
            [CallerFilePath] string callerFile = "", [CallerMemberName] string callerMember = "", [CallerLineNumber] int callerLine = 0)
        {
            if (ex == null)
                return;
            Android.Util.Log.Error("CalleZo", string.Format("{0} {1}:{2} {3}", filePath ?? System.IO.Path.GetFileName(callerFile),
                methodName ?? callerMember, lineNumber > 0 ? lineNumber : callerLine, ex));
        }

        #endregion
    }
}
