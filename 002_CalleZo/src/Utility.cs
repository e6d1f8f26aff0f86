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

        #region Settings

        /// <summary>
        /// How many rows a list asks the server for at a time.
        /// </summary>
        public const int Limit = 20;

        /// <summary>
        /// Seconds between refreshes of a post's comments while they are shown.
        /// </summary>
        public const int CommentTimerInterval = 30;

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
        public static string ToFormatNumber(this int number)
        {
            return number.ToString("#,0");
        }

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

        /// <summary>
        /// How long ago a time was, as a post shows it: just now, minutes, hours, days, else the date.
        /// </summary>
        public static string GetRelativeTime(DateTime time)
        {
            var ago = DateTime.Now - time;
            if (ago.TotalMinutes < 1)
                return "Just now";
            if (ago.TotalHours < 1)
                return string.Format("{0} min ago", (int)ago.TotalMinutes);
            if (ago.TotalDays < 1)
                return string.Format("{0} h ago", (int)ago.TotalHours);
            if (ago.TotalDays < 7)
                return string.Format("{0} d ago", (int)ago.TotalDays);
            return time.ToString("MMM d, yyyy");
        }

        /// <summary>
        /// The same for comments and messages.
        /// </summary>
        public static string GetRelativeTimeComment(DateTime time)
        {
            return GetRelativeTime(time);
        }

        #endregion

        #region Dashboard

        /// <summary>
        /// Reads the chapter's last week close and keeps its date, from which the dashboards count,
        /// and the member's figures for each period, kept in the local table the dashboard shows.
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
                using (var userService = new UserService())
                {
                    SQLClient<UserDashboard>.Instance.ReplaceAll(await userService.GetAsync("/Dashboard", false));
                }
            }
            catch (Exception ex)
            {
                LogException(ex);
            }
        }

        /// <summary>
        /// Reads the member's profile again and keeps it in Settings.User.
        /// </summary>
        public static async void GetProfileAPI()
        {
            try
            {
                using (var profileService = new UserProfileService())
                {
                    var user = await profileService.GetProfile(Settings.User.Id);
                    if (user != null)
                        Settings.User = user;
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

        /// <summary>
        /// Where a log line comes from; the callers pass these to LogException.
        /// </summary>
        public static string GetCurrentClassPath([CallerFilePath] string path = "") => path;

        public static string GetSourceFilePath([CallerFilePath] string path = "") => path;

        public static string GetCurrentMethod([CallerMemberName] string name = "") => name;

        public static string GetMethodName([CallerMemberName] string name = "") => name;

        public static int GetLineNumber([CallerLineNumber] int line = 0) => line;

        /// <summary>
        /// The line the exception was thrown at, when the stack trace has it.
        /// </summary>
        public static int GetLineNumber(Exception ex)
        {
            var frame = new System.Diagnostics.StackTrace(ex, true).GetFrame(0);
            return frame?.GetFileLineNumber() ?? 0;
        }

        #endregion
    }
}
