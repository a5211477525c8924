/*
 * Shell script build phase, built from its GUID and parsed dictionary.
 */
namespace UnityEditor.XCodeEditor
{
	public class PBXShellScriptBuildPhase : PBXBuildPhase
	{
		public PBXShellScriptBuildPhase( string guid, PBXDictionary dictionary ) : base( guid, dictionary )
		{
		}
		
		
	}
}
