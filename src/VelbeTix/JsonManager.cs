using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using LitJson;

namespace VelbeTix
{
	/// <summary>
	/// Reads a reply into the SDK's result types by their public fields: long, string, DateTime
	/// ("yyyy-MM-dd HH:mm:ss" or "yyyy-MM-dd"), lists, string-keyed dictionaries and nested types.
	/// A member with no field is skipped; a JsonData-derived result also keeps every member for its
	/// indexer.
	/// </summary>
	public static class JsonManager
	{
		private static readonly string[] _date_formats = { "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd" };

		public static T ToObjectExt<T>(string json)
		{
			return (T)Read(JsonMapper.ToObject(json), typeof(T));
		}

		private static object Read(LitJson.JsonData d, Type t)
		{
			if (d == null)
			{
				return t.IsValueType ? Activator.CreateInstance(t) : null;
			}
			if (t == typeof(string))
			{
				return d.IsString ? (string)d : d.ToJson();
			}
			if (t == typeof(DateTime))
			{
				return DateTime.ParseExact((string)d, _date_formats, CultureInfo.InvariantCulture, DateTimeStyles.None);
			}
			if (t.IsPrimitive)
			{
				object v = d.IsString ? (object)(string)d : d.IsBoolean ? (bool)d : d.IsDouble ? (double)d : d.IsLong ? (long)d : (object)(int)d;
				return Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
			}
			object o = Activator.CreateInstance(t);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				for (int i = 0; i < d.Count; i++)
				{
					((IList)o).Add(Read(d[i], t.GetGenericArguments()[0]));
				}
				return o;
			}
			bool dictionary = t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>);
			foreach (string key in d.Keys)
			{
				LitJson.JsonData v = d[key];
				if (dictionary)
				{
					Type[] kv = t.GetGenericArguments();
					((IDictionary)o)[Convert.ChangeType(key, kv[0], CultureInfo.InvariantCulture)] = Read(v, kv[1]);
					continue;
				}
				FieldInfo f = t.GetField(key);
				if (f != null && !f.IsStatic)
				{
					f.SetValue(o, Read(v, f.FieldType));
				}
				if (o is JsonData)
				{
					((JsonData)o)[key] = v == null ? null : v.IsString ? (string)v : v.ToJson();
				}
			}
			return o;
		}
	}
}
