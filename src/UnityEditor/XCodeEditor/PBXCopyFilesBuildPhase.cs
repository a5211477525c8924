/*
 * Copy-files build phase. It is built either from a GUID and parsed dictionary, or fresh from a
 * build action mask as an "Embed Frameworks" phase.
 */
using System.IO;

namespace UnityEditor.XCodeEditor
{
	public class PBXCopyFilesBuildPhase : PBXBuildPhase
	{
		/// <summary>
		/// Fills the new phase's entries with Add from the base, storing the given mask unchanged
		/// under buildActionMask.
		/// </summary>
		public PBXCopyFilesBuildPhase( int buildActionMask ) 
		{
			Add( "buildActionMask", buildActionMask );
			Add( "dstPath", string.Empty );
			
			// This is the index of "Contents/Frameworks/" from the 
			// Copy File Phases options panel in Xcode IDE
			Add( "dstSubfolderSpec", 10 );

			Add( "name", "Embed Frameworks" );
			Add( "runOnlyForDeploymentPostprocessing", 0 );
        }
		
		public PBXCopyFilesBuildPhase( string guid, PBXDictionary dictionary ) : base( guid, dictionary )
		{
		}
		
		
	}
}
