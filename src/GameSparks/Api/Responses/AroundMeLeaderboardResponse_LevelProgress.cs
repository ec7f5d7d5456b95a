/*
 * Exposes the data, first and last lists of an around-me reply for the LevelProgress leaderboard
 * as sequences of _LeaderboardEntry_LevelProgress. Callers therefore get typed LevelNumber, Mode,
 * Score and Stars fields.
 */
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
	public class AroundMeLeaderboardResponse_LevelProgress : AroundMeLeaderboardResponse
	{
		public AroundMeLeaderboardResponse_LevelProgress(GSData data) : base(data){
		}
		
		public GSEnumerable<_LeaderboardEntry_LevelProgress> Data_LevelProgress{
			get{return new GSEnumerable<_LeaderboardEntry_LevelProgress>(response.GetObjectList("data"), (data) => {
				return new _LeaderboardEntry_LevelProgress(data);
			});}
		}
			
		public GSEnumerable<_LeaderboardEntry_LevelProgress> First_LevelProgress{
			// Reads the list under the key first rather than data; the last property below works
			// the same way with its own key.
			get{return new GSEnumerable<_LeaderboardEntry_LevelProgress>(response.GetObjectList("first"), (data) => {
				return new _LeaderboardEntry_LevelProgress(data);
			});}
		}
			
		public GSEnumerable<_LeaderboardEntry_LevelProgress> Last_LevelProgress{
			get{return new GSEnumerable<_LeaderboardEntry_LevelProgress>(response.GetObjectList("last"), (data) => {
				return new _LeaderboardEntry_LevelProgress(data);
			});}
		}			
	}
}
