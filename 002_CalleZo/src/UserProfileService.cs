using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace CalleZo
{
    /// <summary>
    /// The signed-in member's own profile and addresses, under the UserProfile resource.
    /// </summary>
    public class UserProfileService : BaseService<Users>
    {
        public override string ServiceName => "UserProfile";

        /// <summary>
        /// The member's profile as the server holds it; null when it could not be read.
        /// </summary>
        public async Task<Users> GetProfile(string userId)
        {
            var response = await GetAsync(string.Format("?UserId={0}", userId), false);
            return response?.Status == StatusType.Success && response.Result != null ? response.Result.ToString().Deserialize<Users>() : null;
        }

        public Task<JResponse> SetProfile(Users user)
        {
            return SaveAsync(JsonConvert.SerializeObject(user), string.Empty);
        }

        /// <summary>
        /// The member's addresses, kept in the local table; null when they could not be read.
        /// </summary>
        public async Task<List<AddressModel>> GetAddresses()
        {
            var response = await GetAsync("/Address", false);
            if (response?.Status != StatusType.Success || response.Result == null)
                return null;
            var addresses = response.Result.ToString().Deserialize<List<AddressModel>>();
            SQLClient<AddressModel>.Instance.DeleteAll();
            SQLClient<AddressModel>.Instance.InsertAll(addresses);
            return addresses;
        }

        public Task<JResponse> AddUpdateAddress(AddressModel address)
        {
            return SaveAsync(JsonConvert.SerializeObject(address), "/Address");
        }

        public Task<JResponse> DeleteAddresses(int addressId)
        {
            return DeleteAsync(string.Format("/Address?AddressId={0}", addressId));
        }
    }
}
