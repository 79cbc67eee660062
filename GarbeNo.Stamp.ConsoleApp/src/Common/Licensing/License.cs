using System;
using System.IO;
using System.Security.Cryptography;
using System.Xml;
using GarbeNo.Common.Util;

namespace GarbeNo.Common.Licensing
{
	/// <summary>
	/// The licence in the file license.xml beside the program: a License element holding the
	/// LicenseAttributes and a base64 Signature over their bytes, made with the maker's key in
	/// PublicKeys.GarbeNo. Anything but a valid, unexpired, non-trial licence runs as a trial.
	/// </summary>
	class License
	{
		internal const string FILE_NAME = "license.xml";

		private LicenseState licenseState;
		private LicenseAttributes licenseAttributes = new LicenseAttributes();

		public LicenseState LicenseState
		{
			get
			{
				return licenseState;
			}
		}

		public LicenseAttributes LicenseAttributes
		{
			get
			{
				return licenseAttributes;
			}
		}

		public bool Trial
		{
			get
			{
				return licenseState != LicenseState.Licensed || licenseAttributes.Trial;
			}
		}

		public static License LoadLicense()
		{
			License license = new License();
			string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, FILE_NAME);
			if (!File.Exists(path))
			{
				license.licenseState = LicenseState.NotFound;
				return license;
			}
			try
			{
				XmlDocument document = new XmlDocument();
				document.Load(path);
				LicenseAttributes attributes = new LicenseAttributes();
				attributes.Load(document.DocumentElement.SelectSingleNode("LicenseAttributes"));
				// A licence of another of the maker's products is no licence for this one.
				if (attributes.ProductCode != ProductCodes.STAMP && attributes.ProductCode != ProductCodes.STAMP_IE)
				{
					license.licenseState = LicenseState.NotFound;
					return license;
				}
				byte[] signature = Convert.FromBase64String(XmlUtil.NodeText(document.DocumentElement, "Signature", ""));
				if (!Verify(attributes.ToByteArray(), signature))
				{
					license.licenseState = LicenseState.Tampered;
					return license;
				}
				license.licenseAttributes = attributes;
				license.licenseState = attributes.IsExpired() ? LicenseState.Expired : LicenseState.Licensed;
			}
			catch (Exception)
			{
				license.licenseState = LicenseState.Corrupted;
			}
			return license;
		}

		/// <summary>
		/// The public key is a strong-name key blob: a 12-byte header, then the RSA key as a CSP
		/// blob.
		/// </summary>
		private static bool Verify(byte[] data, byte[] signature)
		{
			string hex = PublicKeys.GarbeNo;
			byte[] blob = new byte[hex.Length / 2 - 12];
			for (int i = 0; i < blob.Length; i++)
			{
				blob[i] = Convert.ToByte(hex.Substring(24 + 2 * i, 2), 16);
			}
			using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
			{
				rsa.ImportCspBlob(blob);
				return rsa.VerifyData(data, new SHA1CryptoServiceProvider(), signature);
			}
		}
	}
}
