/*
 * Static string-keyed integer tallies for items and tags, shared program-wide.
 */
using System.Collections.Generic;

class Counters {
	#pragma warning disable 414, 3021, 169

	internal static Dictionary<string, int> ItemCounts;

	internal static Dictionary<string, int> TagCounts;
}
