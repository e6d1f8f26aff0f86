using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CalleZo
{
    /// <summary>
    /// The member's account: sign-in, the phone's push registration, verification codes and
    /// passwords, under the User resource.
    /// </summary>
    public class UserService : BaseService<Users>
    {
        public override string ServiceName => "User";

        #region Sign-in

        /// <summary>
        /// Signs in with the mobile number and password. On success the bearer token is kept in
        /// Utility.AuthToken and the member in Settings.User; the caller stores the token.
        /// </summary>
        public async Task<JResponse> PostToken(string mobileNumber, string password)
        {
            JResponse response = null;
            try
            {
                var payload = new JObject
                {
                    { "PhoneNumber", mobileNumber },
                    { "Password", password }
                };
                response = await APIClient.Instance.ProcessTokenRequestAsync<JResponse>("Token", payload.ToString(Formatting.None));
                KeepSession(response);
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }
            return response;
        }

        /// <summary>
        /// Makes a new account; the server signs it in, as PostToken does, and sends the code that
        /// confirms its mobile number.
        /// </summary>
        public async Task<JResponse> Register(string firstName, string lastName, string mobileNumber, string email, string password)
        {
            JResponse response = null;
            try
            {
                var payload = new JObject
                {
                    { "FirstName", firstName },
                    { "LastName", lastName },
                    { "PhoneNumber", mobileNumber },
                    { "Email", email },
                    { "Password", password }
                };
                response = await SaveAsync(payload, "/Register");
                KeepSession(response);
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }
            return response;
        }

        /// <summary>
        /// Keeps the token and the member of a successful sign-in answer.
        /// </summary>
        private static void KeepSession(JResponse response)
        {
            if (response != null && response.Status == StatusType.Success && response.Result != null)
            {
                var result = JObject.Parse(response.Result.ToString());
                Utility.AuthToken = (string)result["Token"];
                Settings.User = result["User"].ToString().Deserialize<Users>();
            }
        }

        /// <summary>
        /// Registers this phone's id and push token for the signed-in member.
        /// </summary>
        public Task<JResponse> RegisterDevice(string deviceId, string registrationId)
        {
            var payload = new JObject
            {
                { "DeviceId", deviceId },
                { "RegistrationId", registrationId },
                { "DeviceType", (int)DeviceType.Android }
            };
            return SaveAsync(payload, "/RegisterDevice");
        }

        /// <summary>
        /// Forgets this phone's push registration on the server.
        /// </summary>
        public Task<JResponse> DeleteRegisterDevice(string deviceId)
        {
            return DeleteAsync(string.Format("/RegisterDevice?DeviceId={0}", deviceId));
        }

        #endregion

        #region Connections

        /// <summary>
        /// The member's connections, kept in the local table.
        /// </summary>
        public async Task<JResponse> GetAllConnections(bool isTimeBasedAPI)
        {
            var response = await GetAsync("/Connections", false, null, isTimeBasedAPI);
            SQLClient<Connections>.Instance.ReplaceAll(response);
            return response;
        }

        /// <summary>
        /// Members matching the search, in the chapters and categories chosen.
        /// </summary>
        public Task<JResponse> GetSearchUserConnection(SearchUserConnection search)
        {
            return SaveAsync(JsonConvert.SerializeObject(search), "/SearchUserConnection");
        }

        /// <summary>
        /// Asks the member to connect.
        /// </summary>
        public Task<JResponse> ConnectRequest(string userId)
        {
            return SaveAsync(string.Format("/ConnectRequest?UserId={0}", userId));
        }

        /// <summary>
        /// Answers a member's request to connect with the new ConnectionStatus (2 accepted, 3 declined).
        /// </summary>
        public Task<JResponse> ConnectRequestReply(string userId, int status)
        {
            return SaveAsync(string.Format("/ConnectRequestReply?UserId={0}&Status={1}", userId, status));
        }

        /// <summary>
        /// Members whose addresses are near the position.
        /// </summary>
        public Task<JResponse> GetLocationByNearBy(double latitude, double longitude)
        {
            return GetAsync(string.Format(System.Globalization.CultureInfo.InvariantCulture, "/NearBy?Latitude={0}&Longitude={1}", latitude, longitude), false);
        }

        #endregion

        #region Dashboard and activity

        /// <summary>
        /// The member's figures between two dates.
        /// </summary>
        public Task<JResponse> GetUserDashboardByDate(DateTime from, DateTime to)
        {
            return GetAsync(string.Format("/Dashboard?From={0:yyyy-MM-dd}&To={1:yyyy-MM-dd}", from, to), false);
        }

        /// <summary>
        /// What the member gave and received, newest first; replaces the local table that the
        /// activity log shows.
        /// </summary>
        public async Task<JResponse> GetLogActivity()
        {
            var response = await GetAsync("/LogActivity", false);
            SQLClient<LogActivityItem>.Instance.ReplaceAll(response);
            return response;
        }

        #endregion

        #region Verification code and passwords

        /// <summary>
        /// Asks the server to send a code to the mobile number, to set a new password.
        /// </summary>
        public Task<JResponse> ForgotPassword(string mobileNumber)
        {
            return SaveAsync(new JObject { { "MobileNo", mobileNumber } }, "/ForgotPassword");
        }

        public Task<JResponse> ForgotPasswordVerifyOTP(JObject payload)
        {
            return SaveAsync(payload, "/ForgotPasswordVerifyOTP");
        }

        public Task<JResponse> ResetPassword(JObject payload)
        {
            return SaveAsync(payload, "/ResetPassword");
        }

        /// <summary>
        /// Sends a new code to the signed-in member's number.
        /// </summary>
        public Task<JResponse> SendOtp(RequestOtp request)
        {
            return SaveAsync(JsonConvert.SerializeObject(request), "/SendOtp");
        }

        public Task<JResponse> VerifyOtp(VerifyOtp request)
        {
            return SaveAsync(JsonConvert.SerializeObject(request), "/VerifyOtp");
        }

        /// <summary>
        /// Changes the signed-in member's password: OldPassword, NewPassword and ConfirmPassword.
        /// </summary>
        public Task<JResponse> ChangePassword(JObject payload)
        {
            return SaveAsync(payload, "/ChangePassword");
        }

        #endregion

        #region Settings

        public Task<JResponse> SetSoundNotification(string userId, bool isOn)
        {
            return SaveAsync(string.Format("/SoundNotification?UserId={0}&IsOn={1}", userId, isOn.ToString().ToLower()));
        }

        public Task<JResponse> SetPushNotification(string userId, bool isOn)
        {
            return SaveAsync(string.Format("/PushNotification?UserId={0}&IsOn={1}", userId, isOn.ToString().ToLower()));
        }

        #endregion

        #region Addresses and help desk

        /// <summary>
        /// Places whose address matches the text searched.
        /// </summary>
        public async Task<LocationModel> SearchLocation(string search)
        {
            var response = await GetAsync(string.Format("/SearchLocation?Search={0}", Uri.EscapeDataString(search ?? string.Empty)), false);
            return response?.Result == null ? null : response.Result.ToString().Deserialize<LocationModel>();
        }

        /// <summary>
        /// The member's support requests; with IsLocalStorage they replace the local table.
        /// </summary>
        public async Task<JResponse> GetContactUS(bool isTimeBasedAPI)
        {
            var response = await GetAsync("/ContactUs", false, null, isTimeBasedAPI);
            SQLClient<ContactUs>.Instance.ReplaceAll(response);
            return response;
        }

        /// <summary>
        /// Sends a support request to the help desk.
        /// </summary>
        public Task<JResponse> ContactUs(ContactUs request)
        {
            return SaveAsync(JsonConvert.SerializeObject(request), "/ContactUs");
        }

        #endregion
    }
}
