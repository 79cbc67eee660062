/*
 * Pairs a source DocumentInfo with a settable output path. OutputDocumentInfo builds a new
 * DocumentInfo from that path and an empty string on every read.
 */
using System;

namespace GarbeNo.Stamp.Controls
{
	internal class ResultDocumentInfo
	{
		public ResultDocumentInfo(Core.DocumentInfo documentInfo)
		{
			this.documentInfo = documentInfo;
		}
		
		public Core.DocumentInfo DocumentInfo
		{
			get
			{
				return this.documentInfo;
			}
		}

		public string OutputPath
		{
			get
			{
				return this.outputPath;
			}
			set
			{
				this.outputPath = value;
			}
		}

		/// <summary>
		/// Returns a fresh object on every read, so later changes to OutputPath show up on the next
		/// read.
		/// </summary>
		public Core.DocumentInfo OutputDocumentInfo
		{
			get
			{
				return new Core.DocumentInfo( outputPath, String.Empty );
			}
		}

		private readonly Core.DocumentInfo documentInfo;
		private string outputPath;
	}
}
