/*
 * Holds the passwords and permission switches for the output PDF. Each setter raises a MetaInfo
 * stamp change only when the value actually differs. Apply copies the current values into a new
 * PasswordSecurity and attaches it to a document. Until something is changed, the passwords are
 * empty, Strong is false and every permission is granted.
 */
using TallComponents.PDF.Security;
using TallComponents.PDF.ReaderControls;

namespace GarbeNo.Stamp.Core
{
	public class SecuritySettings : StampChild                                                
	{
		/// <summary>
		/// Starts false, so Apply passes Strong = false unless it is set.
		/// </summary>
		private bool strong;
		/// <summary>
		/// Both passwords start as empty strings rather than null, so Apply always assigns a
		/// string.
		/// </summary>
		private string userPassword = "";
		private string ownerPassword = "";          
		/// <summary>
		/// Every permission starts true, so an untouched object allows everything.
		/// </summary>
		private bool print = true;
		private bool change = true;
		private bool assembly = true;
		private bool copyExtract = true;
		private bool extractAccessibility = true;
		private bool comments = true;
		private bool formFill = true;

		public SecuritySettings()
		{
		}

		/// <summary>
		/// Passes the owning stamp to the base so that change notifications have a target.
		/// </summary>
		public SecuritySettings(StampDefinition stamp)
			: base(stamp)
		{
		}

		#region Properties
		public string UserPassword
		{
			get { return userPassword; }
			set
			{
				// The comparison makes assigning the same value silent; every property here
				// follows this pattern.
				if (userPassword != value)
				{
					userPassword = value;
					FireStampChanged(StampChange.MetaInfo);
				}
			}
		}
		
		public string OwnerPassword
		{
			get { return ownerPassword; }
			set
			{
				if (ownerPassword != value)
				{
					ownerPassword = value;
					FireStampChanged(StampChange.MetaInfo);
				}
			}
		}
		
		public bool Strong
		{
			get { return strong; }
			set
			{
				if (strong != value)
				{
					strong = value;
					FireStampChanged(StampChange.MetaInfo);
				}
			}
		}

		public bool Print
		{
			get { return print; }
			set
			{
				if (print != value)
				{
					print = value;
					FireStampChanged(StampChange.MetaInfo);
				}
			}
		}

		public bool Change
		{
			get { return change; }
			set
			{
				if (change != value)
				{
					change = value;
					FireStampChanged(StampChange.MetaInfo);
				}
			}
		}

		public bool Assembly
		{
			get { return assembly; }
			set
			{
				if (assembly != value)
				{
					assembly = value;
					FireStampChanged(StampChange.MetaInfo);
				}
			}
		}

		public bool CopyExtract
		{
			get { return copyExtract; }
			set
			{
				if (copyExtract != value)
				{
					copyExtract = value;
					FireStampChanged(StampChange.MetaInfo);
				}
			}
		}

		public bool ExtractAccessibility
		{
			get { return extractAccessibility; }
			set
			{
				if (extractAccessibility != value)
				{
					extractAccessibility = value;
					FireStampChanged(StampChange.MetaInfo);
				}
			}
		}

		public bool Comments
		{
			get { return comments; }
			set
			{
				if (comments != value)
				{
					comments = value;
					FireStampChanged(StampChange.MetaInfo);
				}
			}
		}

		public bool FormFill
		{
			get { return formFill; }
			set
			{
				if (formFill != value)
				{
					formFill = value;
					FireStampChanged(StampChange.MetaInfo);
				}
			}
		}
		#endregion

		/// <summary>
		/// Each call builds a new PasswordSecurity and replaces the document's Security.
		/// </summary>
		internal void Apply(Document document)
		{
			PasswordSecurity sec = new PasswordSecurity();
			sec.UserPassword = userPassword; 
			sec.OwnerPassword = ownerPassword;
			sec.Strong = strong;
			sec.Print = print;
			sec.Change = change;
			sec.Assembly = assembly;
			sec.CopyExtract = copyExtract;
			// The names differ here: comments maps to AuthorCommentsFormFields and formFill to
			// FormFillSign.
			sec.ExtractAccessibilityContents = extractAccessibility;
			sec.AuthorCommentsFormFields = comments;
			sec.FormFillSign = formFill;
			document.Security = sec;
		}
	}
}
