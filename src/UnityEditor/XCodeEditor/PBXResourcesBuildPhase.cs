/*
 * Resources build phase, built from its GUID and parsed dictionary.
 */
namespace UnityEditor.XCodeEditor
{
	public class PBXResourcesBuildPhase : PBXBuildPhase
	{
		public PBXResourcesBuildPhase( string guid, PBXDictionary dictionary ) : base( guid, dictionary )
		{
		}
		
		
	}
}
