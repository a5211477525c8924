/*
 * Extension methods that encode a Hashtable or string dictionary to JSON through MiniJSON and
 * decode JSON text into an ArrayList or Hashtable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEditor;

namespace XUPorterJSON
{
	public static class MiniJsonExtensions 
	{
		public static string toJson( this Hashtable obj )
		{
			return MiniJSON.jsonEncode( obj );
		}
		
		public static string toJson( this Dictionary<string, string> obj )
		{
			return MiniJSON.jsonEncode( obj );
		}
		
		public static ArrayList arrayListFromJson( this string json )
		{
			// The as cast yields null when the decoded top-level value is another type.
			return MiniJSON.jsonDecode( json ) as ArrayList;
		}

		public static Hashtable hashtableFromJson( this string json )
		{
			return MiniJSON.jsonDecode( json ) as Hashtable;
		}
	}
}
