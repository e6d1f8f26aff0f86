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
            SQLClient<AboutSOLVETRA>.Instance.ReplaceAll(response);
            return response;
        }
    }
}
