/*
 * Wraps the Testimonial endpoint: submit a testimonial, list or fetch testimonials filtered by
 * confirmation state, and delete by id. No local cache is touched. Each method logs exceptions and
 * returns a default empty JResponse if no reply was assigned.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace CalleZo
{
    class TestimonialService : BaseService<Visitor>
    {
        #region [Property]
        public override string ServiceName => "Testimonial";
        #endregion

        #region [Testimonial]
        ///<summary>
        ///Testimonial
        ///</summary>
        public async Task<JResponse> Testimonial(Testimonial objTestimonial)
        {
            JResponse response = new JResponse();

            try
            {
                var json = JsonConvert.SerializeObject(objTestimonial);

                // The model is sent as a JSON string with an empty sub-path, so it is saved to the
                // service root.
                response = await this.SaveAsync(json, string.Empty, false); 
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }

            return response;
        }
        #endregion

        #region [GetTestimonial]
        ///<summary>
        ///GetTestimonial
        ///</summary>
        public async Task<JResponse> GetTestimonial(int TestimonialId = 0, bool IsConfirmed = true, bool isTimeBasedAPI = false)
        {
            JResponse response = new JResponse();
            var languageQuery = string.Empty;

            try
            {
                // 0 means no id was given, so the query lists testimonials by confirmation state
                // only. A nonzero id adds TestimonialId. Interpolating a bool writes True or
                // False, so the default gives ?IsConfirmed=True.
                if (TestimonialId == 0)
                {

                    languageQuery = $"?IsConfirmed={IsConfirmed}";
                }
                else
                {
                    languageQuery = $"?TestimonialId={TestimonialId}&IsConfirmed={IsConfirmed}";
                }


                // Only isTimeBasedAPI is named here, so the helper's other optional parameters
                // keep their defaults.
                response = await this.GetAsync(languageQuery, isTimeBasedAPI: isTimeBasedAPI);
            }
            catch (Exception ex)
            {
                Utility.LogException(ex);
            }

            return response;
        }
        #endregion

        #region [DeleteTestimonial]
        ///<summary>
        ///DeleteTestimonial
        ///</summary>
        public async Task<JResponse> DeleteTestimonial(int TestimonialId)
        {
            JResponse response = new JResponse();

            try
            {
                // The id is sent as a query parameter on a delete request with no body.
                response = await this.DeleteAsync($"?TestimonialId={TestimonialId}");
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
