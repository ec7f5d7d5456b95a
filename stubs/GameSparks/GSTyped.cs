// Small working replacement of the backend client SDK's typed requests and responses. A request is
// answered by the service stand-in in GSService.
using System;
using System.Collections.Generic;

namespace GameSparks.Core
{
	public class GSTypedResponse
	{
		protected readonly GSData response;

		public GSTypedResponse(GSData response)
		{
			this.response = response;
		}

		public bool HasErrors
		{
			get { return response.BaseData.ContainsKey("error"); }
		}

		public GSData ScriptData
		{
			get { return response.GetGSData("scriptData"); }
		}
	}

	public abstract class GSTypedRequest<T, R> where R : GSTypedResponse
	{
		protected readonly GSObject request;

		public GSTypedRequest(string requestType)
		{
			request = GSObject.OfType(requestType);
		}

		protected abstract GSTypedResponse BuildResponse(GSObject response);

		/// <summary>Hands the request to the service and calls back with the typed answer.</summary>
		public void Send(Action<R> callback)
		{
			R response = (R)BuildResponse(GSService.Send(request));
			if (callback != null)
			{
				callback(response);
			}
		}
	}
}

namespace GameSparks.Api.Responses
{
	using GameSparks.Core;

	public class LeaderboardDataResponse : GSTypedResponse
	{
		public LeaderboardDataResponse(GSData data) : base(data)
		{
		}

		public class _LeaderboardData : GSTypedResponse
		{
			public _LeaderboardData(GSData data) : base(data)
			{
			}
		}
	}

	public class AroundMeLeaderboardResponse : GSTypedResponse
	{
		public AroundMeLeaderboardResponse(GSData data) : base(data)
		{
		}
	}
}

namespace GameSparks.Api.Messages
{
	using GameSparks.Core;

	/// <summary>A message that the service pushes; each kind registers its Create under its key.</summary>
	public abstract class ScriptMessage : GSTypedResponse
	{
		protected internal static readonly Dictionary<string, Func<GSData, ScriptMessage>> handlers = new Dictionary<string, Func<GSData, ScriptMessage>>();

		public ScriptMessage(GSData data) : base(data)
		{
		}

		public abstract void NotifyListeners();
	}
}
