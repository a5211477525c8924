/*
 * Dictionary of project objects of a single type T, keyed by GUID and filled from a parsed
 * dictionary by matching each entry's isa to T's class name.
 */
using System;
using System.Collections.Generic;

namespace UnityEditor.XCodeEditor
{
	public class PBXDictionary<T> : Dictionary<string, T> where T:PBXObject
	{
		
		// NOTE Cannot guarantee order in Dictionary base class.
		
		public PBXDictionary() {}
		
		public PBXDictionary( PBXDictionary genericDictionary )
		{
			foreach( KeyValuePair<string, object> item in genericDictionary ) 
			{
				// Keeps only entries whose isa equals T's class name, e.g. PBXSourcesBuildPhase,
				// and builds each one through T's (guid, dictionary) constructor. A value that
				// isn't a PBXDictionary, or that lacks isa, throws.
				if( ( (string)( (PBXDictionary)item.Value )["isa"] ).CompareTo( typeof( T ).Name ) == 0 ) 
				{
					T newObject = (T) Activator.CreateInstance( typeof( T ), new object[] { item.Key, item.Value } );
					Add( item.Key, newObject );
				}
			}
		}
		
		public PBXDictionary( PBXSortedDictionary genericDictionary )
		{
			foreach( KeyValuePair<string, object> item in genericDictionary ) 
			{
				// The same filter and construction, applied to a sorted source.
				if( ( (string)( (PBXDictionary)item.Value )["isa"] ).CompareTo( typeof( T ).Name ) == 0 ) 
				{
					T newObject = (T) Activator.CreateInstance( typeof( T ), new object[] { item.Key, item.Value } );
					Add( item.Key, newObject );
				}
			}
		}
		
		public void Add( T newObject )
		{
			// Keys by the object's guid, so adding two objects with the same guid throws.
			Add( newObject.guid, newObject );
		}
		
		public void Append( PBXDictionary<T> dictionary )
		{
			foreach( KeyValuePair<string, T> item in dictionary ) 
			{
				Add( item.Key, item.Value );
			}
		}
	}
}
