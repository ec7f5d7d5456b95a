/*
 * Exposes the data, first and last entry lists of an around-me leaderboard reply as sequences of
 * _LeaderboardEntry_HighestCompletedLevel. LeaderboardDataResponse_HighestCompletedLevel uses the
 * same entry type. Each property reads its list from the response on every access and wraps each
 * element with the converter lambda.
 */
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
	public class AroundMeLeaderboardResponse_HighestCompletedLevel : AroundMeLeaderboardResponse
	{
		public AroundMeLeaderboardResponse_HighestCompletedLevel(GSData data) : base(data){
		}
		
		public GSEnumerable<_LeaderboardEntry_HighestCompletedLevel> Data_HighestCompletedLevel{
			// A new enumerable is built on each get, so nothing is cached between calls.
			get{return new GSEnumerable<_LeaderboardEntry_HighestCompletedLevel>(response.GetObjectList("data"), (data) => {
				return new _LeaderboardEntry_HighestCompletedLevel(data);
			});}
		}
			
		public GSEnumerable<_LeaderboardEntry_HighestCompletedLevel> First_HighestCompletedLevel{
			get{return new GSEnumerable<_LeaderboardEntry_HighestCompletedLevel>(response.GetObjectList("first"), (data) => {
				return new _LeaderboardEntry_HighestCompletedLevel(data);
			});}
		}
			
		public GSEnumerable<_LeaderboardEntry_HighestCompletedLevel> Last_HighestCompletedLevel{
			get{return new GSEnumerable<_LeaderboardEntry_HighestCompletedLevel>(response.GetObjectList("last"), (data) => {
				return new _LeaderboardEntry_HighestCompletedLevel(data);
			});}
		}			
	}
}
