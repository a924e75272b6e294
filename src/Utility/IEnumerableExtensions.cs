/*
 * Returns the first element whose selected key equals the minimum or maximum key, so ties go to
 * the earliest element; an empty sequence throws from First.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace JALRERA.Utility
{
	public static class IEnumerableExtensions
	{
		public static TSource FindMin<TSource, TResult>(this IEnumerable<TSource> self, Func<TSource, TResult> selector)
		{
			return self.First(c => selector(c).Equals(self.Min(selector)));
		}
		public static TSource FindMax<TSource, TResult>(this IEnumerable<TSource> self, Func<TSource, TResult> selector)
		{
			return self.First(c => selector(c).Equals(self.Max(selector)));
		}
	}
}
