using System;
using System.Collections;
using System.IO;
using System.Reflection;

namespace GarbeNo.Stamp.Stamps
{
	/// <summary>
	/// Lists and loads English stamp images embedded as manifest resources in this assembly.
	/// </summary>
	public class PredefinedStamps
	{
		/// <summary>
		/// Gets a list of all predefined stamps.
		/// </summary>
		public static string[] StampNames
		{
			get
			{
				// get basic info
				string namespacePrefix = typeof( PredefinedStamps ).Namespace + ".en.";
				System.Reflection.Assembly assembly = typeof( PredefinedStamps ).Assembly;

				// get all resources
				System.Collections.ArrayList stampList = new System.Collections.ArrayList();
				string[] allResourceNames =
					assembly.GetManifestResourceNames();

				foreach( string resourceName in allResourceNames )
				{
					// StartsWith here is culture-sensitive and case-sensitive; only resources
					// under the "en" folder of this namespace match, so names returned are full
					// resource paths.
					if( resourceName.StartsWith( namespacePrefix ) )
					{
						stampList.Add( resourceName );
					}
				}

				// Returns an empty array, never null, when no stamp resource matches.
				return (string[]) stampList.ToArray( typeof( string ) );
			}
		}

		/// <summary>
		/// Gets a stamp, with the specified stampName.
		/// </summary>
		/// <param name="stampName">The resource path of the stamp. You can
		/// get the resource paths of the predefined stamps using the
		/// StampNames property.</param>
		/// <returns>A System.IO.Stream</returns>
		public static Stream GetStamp( string stampName )
		{
			Assembly assembly = typeof( PredefinedStamps ).Assembly;
			// Expects a full name from StampNames; the returned stream must be disposed by the
			// caller.
			return assembly.GetManifestResourceStream( stampName );
		}
	}
}
