/*
 * Builds an AroundMeLeaderboardRequest preset to the LevelProgress leaderboard and has the base
 * request class parse replies as AroundMeLeaderboardResponse_LevelProgress. Callers chain the
 * setters; each one writes one field into the underlying request object and returns the same
 * instance.
 */
using System.Collections.Generic;
using GameSparks.Core;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests{
	public class AroundMeLeaderboardRequest_LevelProgress : GSTypedRequest<AroundMeLeaderboardRequest_LevelProgress,AroundMeLeaderboardResponse_LevelProgress>
	{
		public AroundMeLeaderboardRequest_LevelProgress() : 
				base("AroundMeLeaderboardRequest"){
			// The short code is fixed here, so every request of this type targets LevelProgress,
			// and no setter can change it.
			request.AddString("leaderboardShortCode", "LevelProgress");
		}
		
		/// <summary>
		/// Called by the base class to wrap the raw reply in the leaderboard-specific response
		/// type.
		/// </summary>
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new AroundMeLeaderboardResponse_LevelProgress(response);
		}
		
		public AroundMeLeaderboardRequest_LevelProgress SetEntryCount( long entryCount )
		{
			request.AddNumber("entryCount", entryCount);
			return this;
		}
			
		public AroundMeLeaderboardRequest_LevelProgress SetFriendIds( List<string> friendIds )
		{
			request.AddStringList("friendIds", friendIds);
			return this;
		}
			
		public AroundMeLeaderboardRequest_LevelProgress SetIncludeFirst( long includeFirst )
		{
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}
			
		public AroundMeLeaderboardRequest_LevelProgress SetIncludeLast( long includeLast )
		{
			request.AddNumber("includeLast", includeLast);
			return this;
		}
			
		public AroundMeLeaderboardRequest_LevelProgress SetSocial( bool social )
		{
			request.AddBoolean("social", social);
			return this;
		}
			
		public AroundMeLeaderboardRequest_LevelProgress SetTeamIds( List<string> teamIds )
		{
			request.AddStringList("teamIds", teamIds);
			return this;
		}
			
		public AroundMeLeaderboardRequest_LevelProgress SetTeamTypes( List<string> teamTypes )
		{
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}
			
	}
}
