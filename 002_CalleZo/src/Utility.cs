using System;
using System.Runtime.CompilerServices;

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
