/*
 * Defines one ScriptMessage subclass per kind of script message, and every class follows the same
 * pattern. A static constructor adds the class's Create factory to the inherited handlers
 * collection under a dot-prefixed key, so incoming GSData tagged with that key can become the
 * matching typed object. When NotifyListeners runs on that object, it passes itself to its class's
 * single static Listener delegate, if one is set. C# runs a static constructor only on first use
 * of the type, so a factory is registered only after something touches its class, such as
 * assigning its Listener.
 */
using System;
using GameSparks.Core;

namespace GameSparks.Api.Messages
{
	public class ScriptMessage_GameUpdateNotification : ScriptMessage
	{
		/// <summary>
		/// Shared by every instance of this class. Assigning with = replaces any earlier handler,
		/// while += chains several. Touching this field also triggers the static constructor below.
		/// </summary>
		public static Action<ScriptMessage_GameUpdateNotification> Listener;
		
		public ScriptMessage_GameUpdateNotification(GSData data) : base(data){
		}
		
		/// <summary>
		/// Runs once, before the first instance is made or any static member is used, so this key
		/// is added a single time.
		/// </summary>
		static ScriptMessage_GameUpdateNotification()
		{
			handlers.Add(".ScriptMessage_GameUpdateNotification", Create);
		}
		
		/// <summary>
		/// The factory stored in handlers. It is private, so the registration is the only way to
		/// reach it.
		/// </summary>
		private static ScriptMessage_GameUpdateNotification Create(GSData data)
		{
			return new ScriptMessage_GameUpdateNotification(data);
		}
		
		override public void NotifyListeners()
		{
			// Without this check, a message that arrives before any listener is assigned would
			// throw a NullReferenceException.
			if(Listener != null)
			{
				Listener(this);
			}
		}
	}
	
	/// <summary>
	/// The same registration pattern repeats in each class below; only the key and the delegate
	/// type change.
	/// </summary>
	public class ScriptMessage_LifeRequestMessage : ScriptMessage
	{
		public static Action<ScriptMessage_LifeRequestMessage> Listener;
		
		public ScriptMessage_LifeRequestMessage(GSData data) : base(data){
		}
		
		static ScriptMessage_LifeRequestMessage()
		{
			handlers.Add(".ScriptMessage_LifeRequestMessage", Create);
		}
		
		private static ScriptMessage_LifeRequestMessage Create(GSData data)
		{
			return new ScriptMessage_LifeRequestMessage(data);
		}
		
		override public void NotifyListeners()
		{
			if(Listener != null)
			{
				Listener(this);
			}
		}
	}
	
	public class ScriptMessage_LifeSentMessage : ScriptMessage
	{
		public static Action<ScriptMessage_LifeSentMessage> Listener;
		
		public ScriptMessage_LifeSentMessage(GSData data) : base(data){
		}
		
		static ScriptMessage_LifeSentMessage()
		{
			handlers.Add(".ScriptMessage_LifeSentMessage", Create);
		}
		
		private static ScriptMessage_LifeSentMessage Create(GSData data)
		{
			return new ScriptMessage_LifeSentMessage(data);
		}
		
		override public void NotifyListeners()
		{
			if(Listener != null)
			{
				Listener(this);
			}
		}
	}
	
	public class ScriptMessage_RamadanEventNotification : ScriptMessage
	{
		public static Action<ScriptMessage_RamadanEventNotification> Listener;
		
		public ScriptMessage_RamadanEventNotification(GSData data) : base(data){
		}
		
		static ScriptMessage_RamadanEventNotification()
		{
			handlers.Add(".ScriptMessage_RamadanEventNotification", Create);
		}
		
		private static ScriptMessage_RamadanEventNotification Create(GSData data)
		{
			return new ScriptMessage_RamadanEventNotification(data);
		}
		
		override public void NotifyListeners()
		{
			if(Listener != null)
			{
				Listener(this);
			}
		}
	}
	
	public class ScriptMessage_RoadPassRequestMessage : ScriptMessage
	{
		public static Action<ScriptMessage_RoadPassRequestMessage> Listener;
		
		public ScriptMessage_RoadPassRequestMessage(GSData data) : base(data){
		}
		
		static ScriptMessage_RoadPassRequestMessage()
		{
			handlers.Add(".ScriptMessage_RoadPassRequestMessage", Create);
		}
		
		private static ScriptMessage_RoadPassRequestMessage Create(GSData data)
		{
			return new ScriptMessage_RoadPassRequestMessage(data);
		}
		
		override public void NotifyListeners()
		{
			if(Listener != null)
			{
				Listener(this);
			}
		}
	}
	
	public class ScriptMessage_RoadPassSentMessage : ScriptMessage
	{
		public static Action<ScriptMessage_RoadPassSentMessage> Listener;
		
		public ScriptMessage_RoadPassSentMessage(GSData data) : base(data){
		}
		
		static ScriptMessage_RoadPassSentMessage()
		{
			handlers.Add(".ScriptMessage_RoadPassSentMessage", Create);
		}
		
		private static ScriptMessage_RoadPassSentMessage Create(GSData data)
		{
			return new ScriptMessage_RoadPassSentMessage(data);
		}
		
		override public void NotifyListeners()
		{
			if(Listener != null)
			{
				Listener(this);
			}
		}
	}
	
	public class ScriptMessage_WeeklyEventNotification : ScriptMessage
	{
		public static Action<ScriptMessage_WeeklyEventNotification> Listener;
		
		public ScriptMessage_WeeklyEventNotification(GSData data) : base(data){
		}
		
		static ScriptMessage_WeeklyEventNotification()
		{
			handlers.Add(".ScriptMessage_WeeklyEventNotification", Create);
		}
		
		private static ScriptMessage_WeeklyEventNotification Create(GSData data)
		{
			return new ScriptMessage_WeeklyEventNotification(data);
		}
		
		override public void NotifyListeners()
		{
			if(Listener != null)
			{
				Listener(this);
			}
		}
	}
}
