/*
 * Formatting helpers for IDs, grouped numbers, percentages and hour/minute durations, plus a
 * random pick from a list.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

namespace JALRERA.Utility
{
	public static class Extensions
	{
		public static string ID(this int id)
		{
			return "ID_" + id.ToString("D");
		}

		public static string Numbers(this int value)
		{
			// "#,0" groups thousands and drops decimals, so 1234567 gives 1,234,567 with the
			// current culture's separator.
			return value.ToString("#,0");
		}
		public static string Numbers(this long value)
		{
			return value.ToString("#,0");
		}
		public static string Numbers(this float value)
		{
			return value.ToString("#,0");
		}
		public static string Percent(this float value)
		{
			return value.ToString("P0");
		}

		public static string Times(this int minutes)
		{
			// For example, 1500 minutes is 1 day and 1 hour, giving 25時間 with no minutes part;
			// zero or negative input gives an empty string.
			var span = new TimeSpan(0, minutes, 0);
			var txt = string.Empty;
			if(span.Hours > 0 || span.Days > 0) txt += string.Format("{0}時間", ((span.Days * 24) + span.Hours));
			if(span.Minutes > 0) txt += string.Format("{0}分", (span.Minutes));
			return txt;
		}

		public static T RandomGet<T>(this List<T> list)
		{
			// Shuffles by fresh GUID keys and takes the last element; an empty list throws from
			// Last.
			return list.
				OrderBy(_ => Guid.NewGuid()).
					ToList<T>().
						Last<T>();
		}
	}
}
