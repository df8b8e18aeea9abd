using System;
using System.Collections.Generic;

/// <summary>
/// The static data sets by storage name, each with the loader that parses its stream from
/// StaticDataManager.S.DataStreams. Load and Parse go through them in this order.
/// </summary>
public static class StorageNames
{
	public static readonly List<KeyValuePair<string, Action>> AllLoaders = new List<KeyValuePair<string, Action>>();
}
