/*
 * Fetches notifications changed since a given time and stores them in the local Notification
 * table. Errors are logged and the response obtained so far is returned.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CalleZo
{
	class PushService : BaseService<Notification>
	{
        #region [Property]
        public override string ServiceName => "Push";
        #endregion

        #region [GetNotification]
        ///<summary>
        ///GetNotification
        ///</summary>
        public async Task<JResponse> GetNotification(DateTime lastSyncTime, bool isTimeBasedAPI = false)
		{
            JResponse response = null;
			List<Notification> objNotificationList = null;
			// This query uses a month-first date format, not the ISO-style one used for posts.
			var query = "?lastSyncTime=" + lastSyncTime.ToString("MM-dd-yyyy hh:mm:ss");

			try
			{
				response = await this.GetAsync(query, isTimeBasedAPI: isTimeBasedAPI);

				if (response != null && response.Status == StatusType.Success && response.Result != null)
				{
					objNotificationList = response.Result.ToString().Deserialize<List<Notification>>();

					// InsertOrReplaceAll overwrites notifications that are already stored instead
					// of duplicating them.
					SQLClient<Notification>.Instance.InsertOrReplaceAll(objNotificationList);
				}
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
