/*
 * String-keyed object dictionary for Xcode project entries, with helpers to merge other plain,
 * typed or sorted dictionaries into it and to print its contents.
 */
using System.Collections.Generic;

namespace UnityEditor.XCodeEditor
{
	public class PBXDictionary : Dictionary<string, object>
	{
		
		// NOTE Cannot guarantee order in Dictionary base class.
		
		public PBXDictionary() {}
		
		/// <summary>
		/// Every Append overload copies entries with Add, so a key that is already present throws
		/// ArgumentException and leaves the merge part-done.
		/// </summary>
		public void Append( PBXDictionary dictionary )
		{
			foreach( KeyValuePair<string, object> item in dictionary )
			{
				Add( item.Key, item.Value );
			}
		}
		
		public void Append<T>( PBXDictionary<T> dictionary ) where T : PBXObject
		{
			foreach( KeyValuePair<string, T> item in dictionary ) 
			{
				Add( item.Key, item.Value );
			}
		}
		
		public void Append( PBXSortedDictionary dictionary )
		{
			foreach( KeyValuePair<string, object> item in dictionary )
			{
				Add( item.Key, item.Value );
			}
		}
		
		public void Append<T>( PBXSortedDictionary<T> dictionary ) where T : PBXObject
		{
			foreach( KeyValuePair<string, T> item in dictionary ) 
			{
				Add( item.Key, item.Value );
			}
		}
		
		public static implicit operator bool( PBXDictionary x ) 
		{
			return ( x  != null ? x.Count == 0 : false );
		}
		
		public string ToCSV()
		{
			string result = string.Empty;
			
			// Each pair prints as "<key, value>, ", so {isa: X} yields "<isa, X>, " with the
			// trailing separator kept; ToString wraps the result in braces.
			foreach( KeyValuePair<string,object> pair in this ) 
			{	
				result += "<";
				result += pair.Key;
				result += ", ";
				result += pair.Value;  
				result += ">, ";
			}
			
			return result;
		}
		
		public override string ToString()
		{
			return "{"+ToCSV()+"}";
		}
	}
}
