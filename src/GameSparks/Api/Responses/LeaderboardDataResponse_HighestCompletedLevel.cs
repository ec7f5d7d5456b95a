/*
 * Wraps a leaderboard data reply for the HighestCompletedLevel leaderboard. The entry class adds
 * no members to the base leaderboard data type. The response class offers its data, first and last
 * lists as sequences of that entry, building each sequence anew from the response on every
 * property access.
 */
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
	/// <summary>
	/// One "HighestCompletedLevel" entry.
	/// </summary>
	public class _LeaderboardEntry_HighestCompletedLevel : LeaderboardDataResponse._LeaderboardData
	{
		/// <summary>
		/// Adds nothing beyond passing the raw entry data to the base class.
		/// </summary>
		public _LeaderboardEntry_HighestCompletedLevel(GSData data) : base(data){
		}
	}
	
	public class LeaderboardDataResponse_HighestCompletedLevel : LeaderboardDataResponse
	{
		public LeaderboardDataResponse_HighestCompletedLevel(GSData data) : base(data){
		}
		
		public GSEnumerable<_LeaderboardEntry_HighestCompletedLevel> Data_HighestCompletedLevel{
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
