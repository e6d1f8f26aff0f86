/*
 * Serializes an UploadMedia model to JSON and saves it at the UploadMedia service root. Exceptions
 * are logged and an empty JResponse is returned in their place.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace CalleZo
{
    class UploadMediaService : BaseService<UploadMedia>
    {
        #region [Property]
        public override string ServiceName => "UploadMedia";
        #endregion

        #region [UploadMedia]
        ///<summary>
        ///UploadMedia
        ///</summary>
        public async Task<JResponse> UploadMedia(UploadMedia objUploadMedia)
        {
            JResponse response = new JResponse();

            try
            {
                string json = JsonConvert.SerializeObject(objUploadMedia);

                // An empty sub-path sends the save to the service root.
                response = await this.SaveAsync(json, string.Empty, false);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }

            return response;
        }
        #endregion
    }
}
