/*
 * Persists the app's login state, token, user profile and other small values in the platform
 * settings store obtained from CrossSettings.Current. Each property pairs a constant key with a
 * default that is returned while nothing is stored under that key. Simple values are read and
 * written as they are, while Users, Meeting and AttendanceModel are stored as JSON strings and
 * deserialized on each read, so every read returns a new object and changes to it are saved only
 * when the property is assigned again. ChapterId and CurrentChapter are derived from the stored
 * user, and the two filter lists live only in memory.
 */
using Newtonsoft.Json;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using System.Collections.Generic;
using System.Linq;

namespace CalleZo
{
	public static class Settings
	{
		/// <summary>
		/// These strings are the names values are stored under; renaming one leaves earlier saved
		/// values unreachable, and the property then returns its default.
		/// </summary>
		private const string SettingsKey = "settings_key";
		private static readonly string SettingsDefault = string.Empty;
		private const string TutorialKey = "Tutorial_Key";
		private static readonly bool TutorialDefault = false;
		private const string IsLoginKey = "IsLogin_Key";
		private static readonly bool IsLoginDefault = false;
		private const string AuthTokenKey = "AuthTokenKey";
		private static readonly string AuthTokenDefault = string.Empty;
		private const string UserKey = "User";
		private static readonly string UserDefault = string.Empty;
		private const string UidKey = "Uid_Key";
		private static readonly string UidDefault = string.Empty;
		private const string RegistrationIdKey = "RegistrationId_Key";
		private static readonly string RegistrationIdDefault = string.Empty;
		private const string MettingKey = "Metting";
		private static readonly string MettingDefault = string.Empty;
		private const string LastWeekKey = "LastWeekKey";
		private static readonly string LastWeekDefault = string.Empty;
		private const string BadgeCountKey = "BadgeCount_Key";
		private static readonly int BadgeCountDefault = 0;
		private const string ForceLoginKey = "ForceLogin_key";
		private static readonly bool ForceLoginDefault = false;
		private const string AttendanceKey = "Attendance";
		private static readonly string AttendanceDefault = string.Empty;
		private const string RememberMeKey = "RememberMeKey";
		private static readonly bool RememberMeDefault = false;
		private const string MobileNumberKey = "MobileNumber_Key";
		private static readonly string MobileNumberDefault = string.Empty;
		private const string PasswordKey = "Password_Key";
		private static readonly string PasswordDefault = string.Empty;
		private const string MySpecificAskKey = "SpecificAsk_key";
		private static readonly string MySpecificAskDefault = string.Empty;

		internal static ISettings AppSettings
		{
			get { return CrossSettings.Current; }
		}

		public static string GeneralSettings
		{
			get
			{
				return AppSettings.GetValueOrDefault(SettingsKey, SettingsDefault);
			}
			set
			{
				AppSettings.AddOrUpdateValue(SettingsKey, value);
			}
		}

		public static bool TutorialShown
		{
			get
			{
				return AppSettings.GetValueOrDefault(TutorialKey, TutorialDefault);
			}
			set
			{
				AppSettings.AddOrUpdateValue(TutorialKey, value);
			}
		}

		public static bool IsLogin
		{
			get
			{
				return AppSettings.GetValueOrDefault(IsLoginKey, IsLoginDefault);
			}
			set
			{
				AppSettings.AddOrUpdateValue(IsLoginKey, value);
			}
		}

		public static string AuthToken
		{
			get
			{
				return AppSettings.GetValueOrDefault(AuthTokenKey, AuthTokenDefault);
			}
			set
			{
				AppSettings.AddOrUpdateValue(AuthTokenKey, value);
			}
		}

		public static string Uid
		{
			get
			{
				return AppSettings.GetValueOrDefault(UidKey, UidDefault);
			}
			set
			{
				AppSettings.AddOrUpdateValue(UidKey, value);
			}
		}

		public static string RegistrationId
		{
			get
			{
				return AppSettings.GetValueOrDefault(RegistrationIdKey, RegistrationIdDefault);
			}
			set
			{
				AppSettings.AddOrUpdateValue(RegistrationIdKey, value);
			}
		}

		/// <summary>
		/// An empty stored string reads as null; assigning null stores the JSON text null, which
		/// also deserializes back to null, so null round-trips.
		/// </summary>
		public static Users User
		{
			get
			{
				var user = AppSettings.GetValueOrDefault(UserKey, UserDefault);
				if (!string.IsNullOrEmpty(user))
					return JsonConvert.DeserializeObject<Users>(user);
				return null;
			}
			set
			{
				var user = JsonConvert.SerializeObject(value);
				AppSettings.AddOrUpdateValue(UserKey, user);
			}
		}

		public static int ChapterId
		{
			get
			{
				// Returns 0 when no user is stored; the two reads of User deserialize the stored
				// JSON twice per call.
				return User != null ? User.ChapterId : 0;
			}
		}

		/// <summary>
		/// Looks the chapter up in SQLClient&lt;Chapter&gt;'s list and yields null when none
		/// matches; ChapterId is evaluated inside the predicate, so the user JSON is read again for
		/// every chapter compared.
		/// </summary>
		public static Chapter CurrentChapter { get { return SQLClient<Chapter>.Instance.GetAll().FirstOrDefault(x => x.ChapterId == ChapterId); } }

		/// <summary>
		/// Held only in memory, never written to the store, null until assigned and lost when the
		/// process ends.
		/// </summary>
		public static List<int> FilterCategory { get; set; }
		public static List<int> FilterChapter { get; set; }

		/// <summary>
		/// Same JSON round-trip and null rules as User, under the key spelled Metting.
		/// </summary>
		public static Meeting Meeting
		{
			get
			{
				var meeting = AppSettings.GetValueOrDefault(MettingKey, MettingDefault);
				if (!string.IsNullOrEmpty(meeting))
					return JsonConvert.DeserializeObject<Meeting>(meeting);
				return null;
			}
			set
			{
				var meeting = JsonConvert.SerializeObject(value);
				AppSettings.AddOrUpdateValue(MettingKey, meeting);
			}
		}

		/// <summary>
		/// Kept as plain text; no date parsing happens here, so the value has whatever format the
		/// caller writes.
		/// </summary>
		public static string LastWeekClosedate
		{
			get
			{
				return AppSettings.GetValueOrDefault(LastWeekKey, LastWeekDefault);
			}
			set
			{
				AppSettings.AddOrUpdateValue(LastWeekKey, value);
			}
		}

		/// <summary>
		/// Returns 0 until a count is first saved.
		/// </summary>
		public static int BadgeCount
		{
			get
			{
				return AppSettings.GetValueOrDefault(BadgeCountKey, BadgeCountDefault);
			}
			set
			{
				AppSettings.AddOrUpdateValue(BadgeCountKey, value);
			}
		}
		public static bool IsForceLogin
		{
			get
			{
				return AppSettings.GetValueOrDefault(ForceLoginKey, ForceLoginDefault);
			}
			set
			{
				AppSettings.AddOrUpdateValue(ForceLoginKey, value);
			}
		}

		/// <summary>
		/// Same empty-to-null and JSON rules as User.
		/// </summary>
		public static AttendanceModel Attendance
		{
			get
			{
				var attendance = AppSettings.GetValueOrDefault(AttendanceKey, AttendanceDefault);
				if (!string.IsNullOrEmpty(attendance))
					return JsonConvert.DeserializeObject<AttendanceModel>(attendance);
				return null;
			}
			set
			{
				var attendance = JsonConvert.SerializeObject(value);
				AppSettings.AddOrUpdateValue(AttendanceKey, attendance);
			}
		}

		public static bool RememberMe
		{
			get
			{
				return AppSettings.GetValueOrDefault(RememberMeKey, RememberMeDefault);
			}
			set
			{
				AppSettings.AddOrUpdateValue(RememberMeKey, value);
			}
		}

		public static string RegisterMobileNumber
		{
			get
			{
				return AppSettings.GetValueOrDefault(MobileNumberKey, MobileNumberDefault);
			}
			set
			{
				AppSettings.AddOrUpdateValue(MobileNumberKey, value);
			}
		}
		public static string Password
		{
			get
			{
				return AppSettings.GetValueOrDefault(PasswordKey, PasswordDefault);
			}
			set
			{
				AppSettings.AddOrUpdateValue(PasswordKey, value);
			}
		}
		/// <summary>
		/// Holds a string, not a bool, and is empty until set.
		/// </summary>
		public static string IsMySepcificAsk
		{
			get
			{
				return AppSettings.GetValueOrDefault(MySpecificAskKey, MySpecificAskDefault);
			}
			set
			{
				AppSettings.AddOrUpdateValue(MySpecificAskKey, value);
			}
		}
	}
}
