using System.Collections.Generic;
using System.Threading.Tasks;

namespace CalleZo
{
    /// <summary>
    /// The About pages, kept in the local table.
    /// </summary>
    public class AboutSOLVETRAService : BaseService<AboutSOLVETRA>
    {
        public override string ServiceName => "About";

        public async Task<JResponse> GetAboutSOLVETRA()
        {
            var response = await GetAsync(string.Empty, false);
            if (response != null && response.Status == StatusType.Success && response.Result != null)
            {
                SQLClient<AboutSOLVETRA>.Instance.DeleteAll();
                SQLClient<AboutSOLVETRA>.Instance.InsertAll(response.Result.ToString().Deserialize<List<AboutSOLVETRA>>());
            }
            return response;
        }
    }
}
