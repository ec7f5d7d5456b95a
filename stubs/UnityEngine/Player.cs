// Stand-in for the game engine's player: camera, screen, application paths, logging, assets and JSON.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
	/// <summary>Blank placeholder art.</summary>
	public class Sprite : Object
	{
	}

	public class AssetBundle : Object
	{
		readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		/// <summary>A bundle holding the given assets under their names.</summary>
		public AssetBundle(params Object[] assets)
		{
			foreach (Object asset in assets)
			{
				this.assets[asset.name] = asset;
			}
		}

		public T LoadAsset<T>(string name) where T : Object
		{
			Object asset;
			return assets.TryGetValue(name, out asset) ? asset as T : null;
		}
	}

	/// <summary>The last camera enabled is the main one.</summary>
	public class Camera : Behaviour
	{
		public static Camera main;

		public float orthographicSize = 5;

		void OnEnable()
		{
			main = this;
		}
	}

	/// <summary>A phone's screen, in landscape.</summary>
	public static class Screen
	{
		public static int width
		{
			get { return 1920; }
		}

		public static int height
		{
			get { return 1080; }
		}
	}

	public static class Application
	{
		public static bool isEditor
		{
			get { return false; }
		}

		public static string persistentDataPath
		{
			get { return Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "Documents")).FullName; }
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogException(Exception exception)
		{
			Console.WriteLine("Exception: " + exception.Message);
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header)
		{
		}
	}

	public static class JsonUtility
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, Converters = { new JsonStringEnumConverter() } };

		/// <summary>Overwrites the public fields that the JSON names; the rest keep their values.</summary>
		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			using (JsonDocument document = JsonDocument.Parse(json))
			{
				foreach (JsonProperty property in document.RootElement.EnumerateObject())
				{
					FieldInfo field = objectToOverwrite.GetType().GetField(property.Name, BindingFlags.Instance | BindingFlags.Public);
					if (field != null)
					{
						field.SetValue(objectToOverwrite, property.Value.Deserialize(field.FieldType, options));
					}
				}
			}
		}
	}
}
