/*
 * Pairs each element with its zero-based position and stays deferred, like the Select it wraps.
 */
using System.Collections.Generic;
using System.Linq;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.ExtensionMethods
{
	public static class LinqExtensions
	{
		public static IEnumerable<(T item, int index)> WithIndex<T>(this IEnumerable<T> source)
		{
			return source.Select((item, index) => (item, index));
		}
	}
}
