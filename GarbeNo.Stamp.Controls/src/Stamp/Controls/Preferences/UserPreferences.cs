/*
 * Keeps one shared set of user preferences and persists it as XML in the local application data
 * folder. Initialize must run first: it replaces the default instance with the saved file when one
 * loads, then saves on application exit and on every idle. Setters only mark the instance dirty,
 * and Save writes nothing unless something changed.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace GarbeNo.Stamp.Controls.Preferences 
{	
	/// <summary>
	/// User preference class.
	/// </summary>
	public class UserPreferences
	{
		/// <summary>
		/// Defaults apply until Load replaces this; code holding the old reference keeps the old
		/// object.
		/// </summary>
		private static UserPreferences instance = new UserPreferences();

		public static UserPreferences Preferences {get {return instance;}}

		public static void Initialize()
		{
			Load();

			Application.ApplicationExit += new EventHandler(SavePreferences);
			Application.Idle += new EventHandler(SavePreferences);
		}

		/// <summary>
		/// Private, so XmlSerializer does not write it to the file.
		/// </summary>
		private bool dirty = false;

		private Size appWindowSize = new Size(700, 620);
		private string targetDirectory = System.IO.Path.GetTempPath();
		
		public UserPreferences() 
		{
		}


		public Size ApplicationWindowSize
		{
			get 
			{
				return this.appWindowSize;
			}
			set
			{
				this.appWindowSize = value;
				this.SetDirty();
			}
		}
	
		public string TargetDirectory
		{
			get
			{
				return this.targetDirectory;
			}
			set
			{
				this.targetDirectory = value;
				this.SetDirty();
			}
		}

		private void SetDirty()
		{
			this.dirty = true;
		}

		private void Save()
		{
			if (this.dirty)
			{
				// get the filename in which we save the user preferences
				string fileName = GetPath();

				// cut off the file name, we just need the directory.
				string directoryName = Path.GetDirectoryName(fileName);

				// create directory if it doesn't exist
				if (!Directory.Exists(directoryName))
				{
					Directory.CreateDirectory(directoryName);
				}

				using (FileStream stream = new FileStream (fileName, FileMode.Create, FileAccess.Write))
				{
					XmlSerializer serializer = UserPreferences.Serializer;
					serializer.Serialize (stream, this);
				}

				// Cleared only after the write succeeds, so a failed save is tried again on a
				// later call.
				this.dirty = false;
			}
		}

		private static void Load()
		{
			// get the filename in which we save the user preferences
			string fileName = GetPath();

			if (File.Exists(fileName))
			{
				// A missing or unreadable file leaves the defaults in place.
				try
				{

					// initialize loaded file
					using (FileStream stream = new FileStream (fileName, FileMode.Open, FileAccess.Read))
					{
						XmlSerializer serializer = UserPreferences.Serializer;
						// XmlSerializer fills properties through their setters, so a loaded
						// instance starts dirty and is written back on the first save.
						UserPreferences preferences = (UserPreferences)serializer.Deserialize (stream);
						UserPreferences.instance = preferences;
					}
				}
				catch (Exception)
				{
				}
			}
		}

		private static System.Xml.Serialization.XmlSerializer Serializer
		{
			get
			{
				return new XmlSerializer(typeof(UserPreferences));
			}
		}

		private static string GetPath()
		{
			string appData = Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData);
			string fileName = string.Format("{0}.xml", typeof(UserPreferences).Assembly.GetName().Name);

			// For example, %LOCALAPPDATA%\GarbeNo\<assembly name>.xml.
			return Path.Combine (Path.Combine (appData, "GarbeNo"), fileName);

		}

		private static void SavePreferences(object sender, EventArgs e)
		{
			instance.Save();
		}
	}
}
