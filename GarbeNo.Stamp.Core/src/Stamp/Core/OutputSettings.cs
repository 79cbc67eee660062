/*
 * Writes a processed PDF to disk according to the chosen rename policy. SaveDocument first writes
 * the document into a temporary file or a file in the destination folder, then closes the input
 * stream, and for the in-place policies swaps that file in under the original name. Because the
 * input file is still open while the new content is written, the write never targets the input
 * path directly.
 */
using System;
using System.IO;

using TallComponents.PDF.ReaderControls;

namespace GarbeNo.Stamp.Core
{
	/// <summary>
	/// The values are 0, 1 and 2, and SaveDocument matches only these exact values, so a combined
	/// value reaches its default branch and throws. The default value of a new OutputSettings is
	/// RenameToBak (0).
	/// </summary>
	[Flags]
	public enum FileRenamePolicy
	{
		[ResourceDescriptionAttribute("renamePolicy.renameToBak",
			"VisualStamp.Core.Messages")]
		RenameToBak,

		[ResourceDescriptionAttribute("renamePolicy.copyToFolder",
			"VisualStamp.Core.Messages")]
		CopyToFolder,
	
		[ResourceDescriptionAttribute("renamePolicy.overwrite",
			"VisualStamp.Core.Messages")]
		Overwrite,
	}

	public class OutputSettings
	{
		private FileRenamePolicy renamePolicy;
		private string destFolder;

		public FileRenamePolicy RenamePolicy
		{
			get { return renamePolicy; }
			set { renamePolicy = value; }
		}

		public string DestinationFolder
		{
			get { return destFolder; }
			set { destFolder = value; }
		}
		
		/// <summary>
		/// Returns the path of the written file: the original path for RenameToBak and Overwrite,
		/// or the file in the destination folder for CopyToFolder.
		/// </summary>
		internal string SaveDocument(Document document,
			FileStream inputStream, string path)
		{
			string tempFile;
			switch (RenamePolicy)
			{
				case FileRenamePolicy.RenameToBak:
				case FileRenamePolicy.Overwrite:
					// The temporary file sits beside the original, so the later move stays within
					// one directory.
					tempFile = GetTempFile(path);
					break;
				case FileRenamePolicy.CopyToFolder:
					// For example, in/a.pdf with the destination folder out gives out/a.pdf, and
					// FileMode.Create replaces any file already there.
					tempFile = System.IO.Path.Combine(
						DestinationFolder,
						System.IO.Path.GetFileName(path));
					break;
				default:
					throw new ArgumentException("Invalid rename policy");
			}
			using (FileStream tempStream = new FileStream(tempFile,
				FileMode.Create, FileAccess.Write))
			{
				document.Write(new BinaryWriter(tempStream));
			}
			if (inputStream != null)
			{
				// close the input file so it can be renamed
				inputStream.Close();
			}
			string destPath;
			switch (RenamePolicy)
			{
				case FileRenamePolicy.RenameToBak:
				{
					// Directory.Move throws if the target exists, so an old backup is deleted
					// first.
					string bakFile = GetBakFile(path);
					if (System.IO.File.Exists(bakFile))
					{
						System.IO.File.Delete(bakFile);
					}
					// The original moves to the backup name before the temporary file takes the
					// original name.
					System.IO.Directory.Move(path, bakFile);
					System.IO.Directory.Move(tempFile, path);
					destPath = path;
					break;
				}
				case FileRenamePolicy.CopyToFolder:
					destPath = tempFile;
					break;
				case FileRenamePolicy.Overwrite:
					System.IO.File.Delete(path);
					System.IO.Directory.Move(tempFile, path);
					destPath = path;
					break;
				default:
					throw new ArgumentException("Invalid rename policy");
			}

			return destPath;
		}

		/// <summary>
		/// For example, a.pdf gives a.pdf.tmp, or a.pdf.tmp0, a.pdf.tmp1 and so on, whichever is
		/// the first that does not exist yet.
		/// </summary>
		private static string GetTempFile(string path)
		{
			string temp = string.Format("{0}.tmp", path);
			if (!System.IO.File.Exists(temp))
			{
				// use first tmp file that does not exist
				return temp;
			}
			int i = 0;
			while (System.IO.File.Exists(temp = string.Format("{0}.tmp{1}",
				path, i)))
			{
				++i;
			}
			return temp;
		}

		/// <summary>
		/// Inserts .bak before the extension in the same directory, so dir/report.pdf becomes
		/// dir/report.bak.pdf.
		/// </summary>
		private static string GetBakFile(string path)
		{
			string ext = System.IO.Path.GetExtension(path);
			string name = System.IO.Path.GetFileNameWithoutExtension(path);

			string bak = string.Format("{0}.bak{1}", 
				name, ext);

			return System.IO.Path.Combine(System.IO.Path.GetDirectoryName(path),
				bak);
		}
	}
}
