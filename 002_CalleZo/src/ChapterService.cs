using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CalleZo
{
    /// <summary>
    /// The member's chapter: its week close and the figures it previews.
    /// </summary>
    public class ChapterService : BaseService<Chapter>
    {
        public override string ServiceName => "Chapter";

        /// <summary>
        /// One chapter, or every chapter for 0; kept in the local table.
        /// </summary>
        public async Task<JResponse> GetChapter(int chapterId = 0, bool isTimeBasedAPI = false)
        {
            var response = await GetAsync(chapterId == 0 ? string.Empty : string.Format("?ChapterId={0}", chapterId), true, chapterId.ToString(), isTimeBasedAPI);
            if (response != null && response.Status == StatusType.Success && response.Result != null)
                SQLClient<Chapter>.Instance.InsertOrReplaceAll(response.Result.ToString().Deserialize<List<Chapter>>());
            return response;
        }

        /// <summary>
        /// The chapter's figures between two dates; without dates, one row a time period, which
        /// replace the local table that the chapter screen shows.
        /// </summary>
        public async Task<JResponse> GetChapterDashboard(int chapterId, string from = null, string to = null, bool isTimeBasedAPI = false)
        {
            var response = await GetAsync(string.Format("/Dashboard?ChapterId={0}&From={1}&To={2}", chapterId, Uri.EscapeDataString(from ?? ""), Uri.EscapeDataString(to ?? "")), false, null, isTimeBasedAPI);
            if (from == null && to == null)
                SQLClient<ChapterDashboard>.Instance.ReplaceAll(response);
            return response;
        }

        /// <summary>
        /// Mails the chapter's report between two dates; the answer says to whom.
        /// </summary>
        public Task<JResponse> GetSendDashboardReport(int chapterId, DateTime from, DateTime to, bool isTimeBasedAPI)
        {
            return GetAsync(string.Format("/SendDashboardReport?ChapterId={0}&From={1:yyyy-MM-dd}&To={2:yyyy-MM-dd}", chapterId, from, to), false, null, isTimeBasedAPI);
        }

        /// <summary>
        /// Whether the chapter's current meeting is over.
        /// </summary>
        public Task<JResponse> GetIsMeetingClose()
        {
            return GetAsync(string.Format("/IsMeetingClose?ChapterId={0}", Settings.ChapterId), false);
        }

        /// <summary>
        /// The figures of every chapter together.
        /// </summary>
        public Task<JResponse> SOLVETRAAllReport()
        {
            return GetAsync("/AllReport", false);
        }

        /// <summary>
        /// The figures the chapter's week close would record now.
        /// </summary>
        public Task<JResponse> GetPreviewWeekClose(int chapterId)
        {
            return GetAsync(string.Format("/PreviewWeekClose?ChapterId={0}", chapterId), false);
        }

        /// <summary>
        /// Closes the chapter's week; the answer has the figures recorded.
        /// </summary>
        public Task<JResponse> CloseWeek(int chapterId)
        {
            return SaveAsync(string.Format("/CloseWeek?ChapterId={0}", chapterId));
        }
    }
}
