// Stand-in for the backend service itself: whoever plays the backend (the example, a test) sets
// Answer to answer requests, and pushes messages through Push. It holds no answers of its own.
using System;
using System.Collections.Generic;
using GameSparks.Api.Messages;

namespace GameSparks.Core
{
	public static class GSService
	{
		public static Func<GSObject, GSData> Answer;

		/// <summary>The service's answer, or an error response when no service is set.</summary>
		public static GSObject Send(GSObject request)
		{
			if (Answer == null)
			{
				return new GSObject(new Dictionary<string, object> { { "error", "no service" } });
			}
			return new GSObject((Dictionary<string, object>)Answer(request).BaseData);
		}

		/// <summary>Hands a pushed message to the handler registered under its class and extCode.</summary>
		public static void Push(GSData message)
		{
			Func<GSData, ScriptMessage> create;
			if (ScriptMessage.handlers.TryGetValue(message.GetString("@class") + "_" + message.GetString("extCode"), out create))
			{
				create(message).NotifyListeners();
			}
		}
	}
}
