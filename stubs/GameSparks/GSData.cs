// Small working replacement of the backend client SDK's data types: a dictionary with typed reads,
// built from a dictionary or from JSON text (objects as dictionaries, arrays as lists, numbers as double).
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace GameSparks.Core
{
	public class GSData
	{
		protected readonly Dictionary<string, object> data;

		public GSData(Dictionary<string, object> data)
		{
			this.data = data;
		}

		public GSData(string json) : this((Dictionary<string, object>)FromJson(JsonDocument.Parse(json).RootElement))
		{
		}

		static object FromJson(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> dict = new Dictionary<string, object>();
					foreach (JsonProperty property in element.EnumerateObject())
					{
						dict[property.Name] = FromJson(property.Value);
					}
					return dict;
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement item in element.EnumerateArray())
					{
						list.Add(FromJson(item));
					}
					return list;
				case JsonValueKind.String:
					return element.GetString();
				case JsonValueKind.Number:
					return element.GetDouble();
				case JsonValueKind.True:
				case JsonValueKind.False:
					return element.GetBoolean();
				default:
					return null;
			}
		}

		public IDictionary<string, object> BaseData
		{
			get { return data; }
		}

		object Get(string key)
		{
			object value;
			return data.TryGetValue(key, out value) ? value : null;
		}

		double? Number(string key)
		{
			object value = Get(key);
			if (value is double || value is float || value is long || value is int)
			{
				return Convert.ToDouble(value);
			}
			return null;
		}

		public string GetString(string key)
		{
			return Get(key) as string;
		}

		public int? GetInt(string key)
		{
			return (int?)Number(key);
		}

		public long? GetLong(string key)
		{
			return (long?)Number(key);
		}

		public long? GetNumber(string key)
		{
			return (long?)Number(key);
		}

		public float? GetFloat(string key)
		{
			return (float?)Number(key);
		}

		public bool? GetBoolean(string key)
		{
			return Get(key) as bool?;
		}

		public GSData GetGSData(string key)
		{
			Dictionary<string, object> value = Get(key) as Dictionary<string, object>;
			return value == null ? null : new GSData(value);
		}

		public List<GSData> GetGSDataList(string key)
		{
			List<object> list = Get(key) as List<object>;
			if (list == null)
			{
				return null;
			}
			List<GSData> result = new List<GSData>(list.Count);
			foreach (object item in list)
			{
				Dictionary<string, object> value = item as Dictionary<string, object>;
				if (value != null)
				{
					result.Add(new GSData(value));
				}
			}
			return result;
		}

		public List<GSData> GetObjectList(string key)
		{
			return GetGSDataList(key);
		}
	}

	/// <summary>Request data: each Add sets one field.</summary>
	public class GSRequestData : GSData
	{
		public GSRequestData(Dictionary<string, object> data) : base(data)
		{
		}

		public GSRequestData AddString(string key, string value)
		{
			data[key] = value;
			return this;
		}

		public GSRequestData AddNumber(string key, long value)
		{
			data[key] = (double)value;
			return this;
		}

		public GSRequestData AddBoolean(string key, bool value)
		{
			data[key] = value;
			return this;
		}

		public GSRequestData AddStringList(string key, List<string> value)
		{
			data[key] = value;
			return this;
		}
	}

	/// <summary>A request or a response, its type under "@class".</summary>
	public class GSObject : GSRequestData
	{
		public GSObject(Dictionary<string, object> data) : base(data)
		{
		}

		public static GSObject OfType(string type)
		{
			return new GSObject(new Dictionary<string, object> { { "@class", "." + type } });
		}
	}

	/// <summary>Lazily wraps each object of a list in a typed entry; an absent list is empty.</summary>
	public class GSEnumerable<T> : IEnumerable<T>
	{
		readonly List<GSData> list;
		readonly Func<GSData, T> wrap;

		public GSEnumerable(List<GSData> list, Func<GSData, T> wrap)
		{
			this.list = list ?? new List<GSData>();
			this.wrap = wrap;
		}

		public IEnumerator<T> GetEnumerator()
		{
			foreach (GSData item in list)
			{
				yield return wrap(item);
			}
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
