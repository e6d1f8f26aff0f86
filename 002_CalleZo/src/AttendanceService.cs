/*
 * Sends a member's attendance update to the server: UpdateAttendance serializes the model to JSON
 * and posts it through BaseService.SaveAsync to the /UpdateAttendance path.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace CalleZo
{
    /// <summary>
    /// Marks a member's attendance of a meeting.
    /// </summary>
    public class AttendanceService : BaseService<UpdateAttendanceModel>
    {
        public override string ServiceName => "Attendance";

        public Task<JResponse> UpdateAttendance(UpdateAttendanceModel attendance)
        {
            return SaveAsync(JsonConvert.SerializeObject(attendance), "/UpdateAttendance");
        }
    }
}
