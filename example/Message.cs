/*
 * Builds SFSObject and SFSArray messages from C# values, choosing the typed Put or Add call by
 * each value's runtime type.
 */
using System;
using Sfs2X.Entities.Data;

/// <summary>
/// Builds the server's messages: key and value pairs of ints, bools, strings, objects and arrays.
/// </summary>
public static class Message
{
	public static SFSObject Object(params object[] keysAndValues)
	{
		SFSObject result = new SFSObject();
		// Arguments alternate key, value. An odd count throws at keysAndValues[i + 1], and a
		// non-string key fails the cast.
		for (int i = 0; i < keysAndValues.Length; i += 2)
		{
			string key = (string)keysAndValues[i];
			object value = keysAndValues[i + 1];
			if (value is int)
			{
				result.PutInt(key, (int)value);
			}
			else if (value is bool)
			{
				result.PutBool(key, (bool)value);
			}
			else if (value is string)
			{
				result.PutUtfString(key, (string)value);
			}
			else if (value is SFSObject)
			{
				result.PutSFSObject(key, (SFSObject)value);
			}
			else
			{
				// Any value not matched above is cast to SFSArray, so only int, bool, string,
				// SFSObject and SFSArray values are handled.
				result.PutSFSArray(key, (SFSArray)value);
			}
		}
		return result;
	}

	public static SFSArray Array(params object[] items)
	{
		SFSArray result = new SFSArray();
		foreach (object item in items)
		{
			if (item is int)
			{
				result.AddInt((int)item);
			}
			else
			{
				// Items are ints or SFSObjects, and any other item fails this cast. Array() with
				// no items gives an empty array, as the game-over message uses for Bea's boosters.
				result.AddSFSObject((SFSObject)item);
			}
		}
		return result;
	}
}
