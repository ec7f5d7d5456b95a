/*
 * Builds a LeaderboardDataRequest fixed to the LevelProgress leaderboard, with replies wrapped as
 * LeaderboardDataResponse_LevelProgress. It mirrors the around-me request but adds setters for a
 * challenge instance id and an offset. Each setter stores one field in the request and returns
 * this, so calls can be chained before sending.
 */
using System.Collections.Generic;
using GameSparks.Core;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class LeaderboardDataRequest_LevelProgress : GSTypedRequest<LeaderboardDataRequest_LevelProgress,LeaderboardDataResponse_LevelProgress>
	{
		public LeaderboardDataRequest_LevelProgress() : 
				base("LeaderboardDataRequest"){
			// Set in the constructor, before any setter can run, so the short code is present in
			// every request of this type.
			request.AddString("leaderboardShortCode", "LevelProgress");
		}
		
		/// <summary>
		/// Hook the base class uses to turn the raw GSObject reply into the typed response.
		/// </summary>
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LeaderboardDataResponse_LevelProgress(response);
		}
		
		public LeaderboardDataRequest_LevelProgress SetChallengeInstanceId( string challengeInstanceId )
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
			
		public LeaderboardDataRequest_LevelProgress SetEntryCount( long entryCount )
		{
			request.AddNumber("entryCount", entryCount);
			return this;
		}
			
		public LeaderboardDataRequest_LevelProgress SetFriendIds( List<string> friendIds )
		{
			request.AddStringList("friendIds", friendIds);
			return this;
		}
			
		public LeaderboardDataRequest_LevelProgress SetIncludeFirst( long includeFirst )
		{
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}
			
		public LeaderboardDataRequest_LevelProgress SetIncludeLast( long includeLast )
		{
			request.AddNumber("includeLast", includeLast);
			return this;
		}
			
		/// <summary>
		/// Stored as a number field named offset; this method does not check its range.
		/// </summary>
		public LeaderboardDataRequest_LevelProgress SetOffset( long offset )
		{
			request.AddNumber("offset", offset);
			return this;
		}
			
		public LeaderboardDataRequest_LevelProgress SetSocial( bool social )
		{
			request.AddBoolean("social", social);
			return this;
		}
			
		public LeaderboardDataRequest_LevelProgress SetTeamIds( List<string> teamIds )
		{
			request.AddStringList("teamIds", teamIds);
			return this;
		}
			
		public LeaderboardDataRequest_LevelProgress SetTeamTypes( List<string> teamTypes )
		{
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}
			
	}
}
