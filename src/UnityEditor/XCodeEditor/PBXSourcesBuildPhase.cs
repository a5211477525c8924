/*
 * Sources build phase, built from its GUID and parsed dictionary.
 */
namespace UnityEditor.XCodeEditor
{
	public class PBXSourcesBuildPhase : PBXBuildPhase
	{
		public PBXSourcesBuildPhase( string guid, PBXDictionary dictionary ) : base( guid, dictionary )
		{
		}

		
	}
}
