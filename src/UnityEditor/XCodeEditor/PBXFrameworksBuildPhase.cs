/*
 * Frameworks build phase, built from its GUID and parsed dictionary.
 */
namespace UnityEditor.XCodeEditor
{
	public class PBXFrameworksBuildPhase : PBXBuildPhase
	{
		public PBXFrameworksBuildPhase( string guid, PBXDictionary dictionary ) : base( guid, dictionary )
		{
		}
		
		
	}
}
