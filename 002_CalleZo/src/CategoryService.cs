/*
 * Downloads every category from the "Category" endpoint and upserts the list into the local
 * Category table, returning the raw response.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CalleZo
{
    class CategoryService : BaseService<Category>
    {
        public override string ServiceName => "Category";

        public async Task<JResponse> GetCategory(bool isTimeBasedAPI = false)
        {
            JResponse response = null;
            List<Category> category = null;
            try
            {
                // Local storage is off in GetAsync, which only checks the list and never stores
                // rows; this method does the upsert below, so the timestamp row is never written
                // here.
                response = await GetAsync(string.Empty, false, null, isTimeBasedAPI);
                if (response != null && response.Status == StatusType.Success && response.Result != null)
                {
                    category = response.Result.ToString().Deserialize<List<Category>>();
                    SQLClient<Category>.Instance.InsertOrReplaceAll(category);
                }
            }
            catch (Exception e)
            {
                Utility.LogException(e);
            }
            return response;
        }
    }
}
