/*
 * Defines the typed entry for the LevelProgress leaderboard and the leaderboard data response that
 * yields it. The entry reads LevelNumber, Mode, Score and Stars from its own data on each access.
 * The response wraps each element of its data, first and last lists in that entry type.
 */
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
	public class _LeaderboardEntry_LevelProgress : LeaderboardDataResponse._LeaderboardData
	{
		public _LeaderboardEntry_LevelProgress(GSData data) : base(data){
		}
		
		/// <summary>
		/// Read from the entry data on every access rather than stored; the result is nullable, so
		/// callers should allow for null.
		/// </summary>
		public long? LevelNumber{
			get{return response.GetNumber("LevelNumber");}
		}
		
		public string Mode{
			get{return response.GetString("Mode");}
		}
		
		public long? Score{
			get{return response.GetNumber("Score");}
		}
		
		public long? Stars{
			get{return response.GetNumber("Stars");}
		}
	}
	
	public class LeaderboardDataResponse_LevelProgress : LeaderboardDataResponse
	{
		public LeaderboardDataResponse_LevelProgress(GSData data) : base(data){
		}
		
		/// <summary>
		/// Each get builds a fresh enumerable over the list stored under data.
		/// </summary>
		public GSEnumerable<_LeaderboardEntry_LevelProgress> Data_LevelProgress{
			get{return new GSEnumerable<_LeaderboardEntry_LevelProgress>(response.GetObjectList("data"), (data) => {
				return new _LeaderboardEntry_LevelProgress(data);
			});}
		}
			
		public GSEnumerable<_LeaderboardEntry_LevelProgress> First_LevelProgress{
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
