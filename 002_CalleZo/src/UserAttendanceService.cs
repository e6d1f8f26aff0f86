/*
 * Requests the users of one chapter together with their attendance for a given meeting. It uses
 * the mobile sub-path of the Attendance service and returns the raw JResponse, or an empty one if
 * an exception was logged.
 */
using System;
using System.Threading.Tasks;
namespace CalleZo
{
    public class UserAttendanceService : BaseService<UserAttendance>
    {
        #region [Property]
        public override string ServiceName => "Attendance";
        #endregion

        #region [GetUSersWithAttendanceOnChapter]
        ///<summary>
        ///GetUSersWithAttendanceOnChapter
        ///</summary>
        public async Task<JResponse> GetUSersWithAttendanceOnChapter(int Meetingid,int Chapterid, bool isTimeBasedAPI = false)
        {
            JResponse response = new JResponse();
            var fullQuery = string.Empty;
            try
            {
                fullQuery = $"/GetUSersWithAttendanceOnChapter_Mobile?MeetingID={Meetingid}&ChapterId={Chapterid}";
                // The third argument is passed as null and isTimeBasedAPI is passed by position,
                // so argument order must match the inherited GetAsync signature.
                response = await this.GetAsync(fullQuery,false,null, isTimeBasedAPI);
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
