/*
 * Holds one piece of licensing text (a serial number, hardware id or license) with its type,
 * source, status, ids and product list, and runs the online and offline operations on it. FromFile
 * picks the type and source from the file extension. FromData first asks
 * NLicense.GetLicenseInfoOnline to parse the text; if that fails, it falls back to local format
 * checks and builds an instance marked NeedsValidation. The constructor normalizes the text with
 * PreValidate and then tries Validate, which fills the fields online and clears the flag only on
 * success. Activate, GenerateId, GenerateDeactivationId and Deactivate each check Type before
 * calling NLicense.
 */
using Neurotec.Licensing;
using Neurotec.Licensing.Domain.Misc;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;

namespace Neurotec.ActivationWizard.Misc
{
	public class NLicenseInfoEx
	{
		/// <summary>
		/// True while the fields come only from local format checks. Validate clears it after a
		/// successful online lookup, and Validated reports its inverse.
		/// </summary>
		private bool _validationNeeded;

		public NLicenseInfoType Type { get; private set; }
		public NLicenseInfoSourceType SourceType { get; private set; }
		public NLicenseInfoStatus Status { get; private set; }
		public string LicenseId { get; private set; }
		public int DistributorId { get; private set; }
		public int SequenceNumber { get; private set; }
		public string Data { get; private set; }
		public NLicenseProductInfoEx[] Licenses { get; private set; }
		public string Path { get; protected set; }

		public NLicenseInfoEx(NLicenseInfoType type, NLicenseInfoSourceType sourceType, NLicenseInfoStatus status, string licenseId, int distributorId, int sequenceNumber, NLicenseProductInfoEx[] licenses, string license = null)
		{
			Type = type;
			SourceType = sourceType;
			Status = status;
			LicenseId = licenseId;
			DistributorId = distributorId;
			SequenceNumber = sequenceNumber;
			Licenses = licenses;
			Data = license;
			// When text is given, PreValidate throws on a bad format and may rewrite Data before
			// Validate reads it, so the two must run in this order.
			_validationNeeded = status == NLicenseInfoStatus.NeedsValidation;
			if (license != null)
			{
				PreValidate();
				Validate();
			}
		}

		public NLicenseInfoEx(NLicenseInfo licenseInfo, string license = null)
			: this(
				licenseInfo.Type,
				licenseInfo.SourceType,
				licenseInfo.Status,
				licenseInfo.LicenseId,
				licenseInfo.DistributorId,
				licenseInfo.SequenceNumber,
				licenseInfo.GetLicenses().Select(x => new NLicenseProductInfoEx(x)).ToArray(),
				license
			)
		{
			// Runs after the chained constructor, so it overrides a NeedsValidation status copied
			// from licenseInfo; the fields already come from a parsed NLicenseInfo.
			_validationNeeded = false;
		}

		public bool Validated { get { return !_validationNeeded; } }

		public static NLicenseInfoEx FromFile(string path, NLicenseInfoType type, NLicenseInfoSourceType sourceType)
		{
			string extension = System.IO.Path.GetExtension(path);
			// Lower-casing makes the match case-insensitive, so "KEY.SN" is treated as ".sn". Any
			// other extension keeps the caller's type and source.
			extension = string.IsNullOrEmpty(extension) ? string.Empty : extension.ToLower();
			if (extension == ".sn")
			{
				type = NLicenseInfoType.SerialNumber;
				sourceType = NLicenseInfoSourceType.OfflineGenerated;
			}
			else if (extension == ".id")
			{
				type = NLicenseInfoType.HardwareId;
				sourceType = NLicenseInfoSourceType.OfflineGenerated;
			}
			else if (extension == ".lic")
			{
				type = NLicenseInfoType.License;
				sourceType = NLicenseInfoSourceType.Undefined;
			}

			var file = FromData(File.ReadAllText(path), type, sourceType);
			// Path is set after parsing so that Save() can later write back to the same file.
			file.Path = path;
			return file;
		}

		public static NLicenseInfoEx FromData(string data)
		{
			return FromData(data, NLicenseInfoType.Undefined, NLicenseInfoSourceType.Undefined);
		}

		public static NLicenseInfoEx FromData(string data, NLicenseInfoType type, NLicenseInfoSourceType sourceType)
		{
			try
			{
				// A successful online parse wins over whatever type the caller passed. Any
				// exception is logged and the local checks below are tried instead.
				using (var licenseInfo = NLicense.GetLicenseInfoOnline(data))
				{
					return new NLicenseInfoEx(licenseInfo, data);
				}
			}
			catch (Exception e)
			{
				Utilities.WriteToLog(e.ToString());
			}

			// Serial checks run on the text with # comment lines, spaces and line breaks removed.
			// A match keeps the original text, which the constructor's PreValidate then cleans.
			if (type == NLicenseInfoType.SerialNumber || type == NLicenseInfoType.ParametricSerialNumber)
			{
				if (type == NLicenseInfoType.SerialNumber ? IsSerial(StripWhitespace(StripComments(data))) : IsParametricSerial(StripWhitespace(StripComments(data))))
				{
					return new NLicenseInfoEx(
						type,
						NLicenseInfoSourceType.OfflineGenerated,
						NLicenseInfoStatus.NeedsValidation,
						null,
						0,
						0,
						new NLicenseProductInfoEx[0],
						data
						);
				}
			}

			// With an Undefined type no local license check runs, so FromData(data) can succeed
			// only through the online parse.
			if (type != NLicenseInfoType.Undefined)
			{
				if (IsLicense(StripWhitespace(StripComments(data))) || IsLicenseEx(data))
				{
					return new NLicenseInfoEx(
						type,
						sourceType,
						NLicenseInfoStatus.NeedsValidation,
						null,
						0,
						0,
						new NLicenseProductInfoEx[0],
						data
						);
				}
			}

			// Reached when neither the online parse nor any local check accepts the text,
			// including a serial that fails its pattern and then the license checks too.
			throw new ApplicationException("Format is not valid");
		}

		/// <summary>
		/// Accepts text that starts with ':' or whose length is a multiple of 640, as long as every
		/// character after the first is 0-9 or upper-case A-F. Example: ":1F" passes and ":1f"
		/// fails. Empty text is rejected.
		/// </summary>
		private static bool IsLicense(string data)
		{
			if (!data.StartsWith(":") && data.Length % 640 != 0)
			{
				return false;
			}
			if (data.Length < 1)
			{
				return false;
			}
			for (int i = 1; i < data.Length; i++)
			{
				if (data[i] < '0' || data[i] > '9')
				{
					if (data[i] < 'A' || data[i] > 'F')
					{
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Drops every line before the first one starting with ':' and checks the rest with
		/// IsLicense, so leading free text is tolerated. With no such line the license stays empty
		/// and the check fails.
		/// </summary>
		private static bool IsLicenseEx(string data)
		{
			List<string> lines = new List<string>();

			using (StringReader reader = new StringReader(data))
			{
				string line = string.Empty;
				while ((line = reader.ReadLine()) != null)
				{
					lines.Add(line);
				}
			}

			string license = string.Empty;
			for (int i = 0; i < lines.Count; i++)
			{
				if (lines[i].StartsWith(":"))
				{
					license = string.Join(Environment.NewLine, lines.ToArray(), i, (lines.Count - i));
					break;
				}
			}

			return IsLicense(StripWhitespace(StripComments(license)));
		}

		/// <summary>
		/// Compares the input with the template position by position. Each X must be 0-9 or
		/// upper-case A-F and each dash must be a dash, so only exactly 39 characters in eight
		/// groups of four pass.
		/// </summary>
		private static bool IsSerial(string data)
		{
			if (data.StartsWith(":"))
			{
				return false;
			}
			if (data.Length != "XXXX-XXXX-XXXX-XXXX-XXXX-XXXX-XXXX-XXXX".Length)
			{
				return false;
			}
			for (int i = 0; i < "XXXX-XXXX-XXXX-XXXX-XXXX-XXXX-XXXX-XXXX".Length; i++)
			{
				if ("XXXX-XXXX-XXXX-XXXX-XXXX-XXXX-XXXX-XXXX"[i] == 'X')
				{
					if (data[i] < '0' || data[i] > '9')
					{
						if (data[i] < 'A' || data[i] > 'F')
						{
							return false;
						}
					}
				}
				else if ("XXXX-XXXX-XXXX-XXXX-XXXX-XXXX-XXXX-XXXX"[i] != data[i])
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Same check against a 19-character template of four groups. For example,
		/// "0A1B-2C3D-4E5F-6789" passes.
		/// </summary>
		private static bool IsParametricSerial(string data)
		{
			if (data.StartsWith(":"))
			{
				return false;
			}
			if (data.Length != "XXXX-XXXX-XXXX-XXXX".Length)
			{
				return false;
			}
			for (int i = 0; i < "XXXX-XXXX-XXXX-XXXX".Length; i++)
			{
				if ("XXXX-XXXX-XXXX-XXXX"[i] == 'X')
				{
					if (data[i] < '0' || data[i] > '9')
					{
						if (data[i] < 'A' || data[i] > 'F')
						{
							return false;
						}
					}
				}
				else if ("XXXX-XXXX-XXXX-XXXX"[i] != data[i])
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Throws if Data does not fit the format for Type. Otherwise it rewrites Data into the
		/// form later passed to NLicense.
		/// </summary>
		private void PreValidate()
		{
			if (Type == NLicenseInfoType.SerialNumber)
			{
				if (!IsSerial(StripWhitespace(StripComments(Data))))
				{
					throw new ApplicationException("Specified serial number length is invalid or serial number contains invalid symbols");
				}
				// The stored serial keeps only hex digits, dashes and colons, after comment lines
				// and whitespace have been removed.
				Data = CleanSerialNumber(StripWhitespace(StripComments(Data)));
			}
			else if (Type == NLicenseInfoType.ParametricSerialNumber)
			{
				if (!IsParametricSerial(StripWhitespace(StripComments(Data))))
				{
					throw new ApplicationException("Specified serial number length is invalid or serial number contains invalid symbols");
				}
				Data = CleanSerialNumber(StripWhitespace(StripComments(Data)));
			}
			else if (Type != NLicenseInfoType.Undefined)
			{
				if (!IsLicense(StripWhitespace(StripComments(Data))) && !IsLicenseEx(Data))
				{
					throw new ApplicationException("Specified license length is invalid or license contains invalid symbols");
				}
				else if (SourceType != NLicenseInfoSourceType.OfflineActivation && SourceType != NLicenseInfoSourceType.Undefined && !Data.Contains("Product") && !Data.Contains("is licensed to "))
				{
					Data = StripWhitespace(StripComments(Data));
				}
			}
		}

		/// <summary>
		/// Does nothing once validated. On failure the exception is logged and the flag stays set,
		/// so a later call tries again.
		/// </summary>
		public void Validate()
		{
			if (_validationNeeded)
			{
				try
				{
					using (NLicenseInfo licenseInfo = NLicense.GetLicenseInfoOnline(Data))
					{
						Type = licenseInfo.Type;
						SourceType = licenseInfo.SourceType;
						LicenseId = licenseInfo.LicenseId;
						DistributorId = licenseInfo.DistributorId;
						SequenceNumber = licenseInfo.SequenceNumber;
						Licenses = licenseInfo.GetLicenses().Select(x => new NLicenseProductInfoEx(x)).ToArray();
					}

					_validationNeeded = false;
				}
				catch (Exception e)
				{
					Utilities.WriteToLog(e.ToString());
				}
			}
		}

		public void Save()
		{
			if (string.IsNullOrEmpty(Path))
			{
				throw new ApplicationException("Path is not specified");
			}
			Save(Path);
		}

		public void Save(string path)
		{
			// Path is updated before writing, so a later Save() reuses it. The file is
			// overwritten, not appended to.
			Path = path;
			using (var writer = new StreamWriter(path, false))
			{
				writer.WriteLine(Data);
			}
		}

		public NLicenseInfoEx Activate()
		{
			if (Type != NLicenseInfoType.HardwareId)
			{
				throw new ApplicationException("Specified data is not hardware id");
			}
			// The online activation result is parsed again through FromData, so the returned
			// instance describes the new license text.
			return FromData(NLicense.ActivateOnline(Data), Type, NLicenseInfoSourceType.OfflineGenerated);
		}

		public NLicenseInfoEx GenerateId()
		{
			if (Type != NLicenseInfoType.SerialNumber && Type != NLicenseInfoType.ParametricSerialNumber)
			{
				throw new ApplicationException("Specified data is not serial number");
			}
			// Runs the id_gen tool from the application folder on the serial and wraps its output
			// as a HardwareId.
			return FromData(NLicense.GenerateId(GetIdGenPath(), Data), NLicenseInfoType.HardwareId, NLicenseInfoSourceType.OfflineGenerated);
		}

		public string GenerateDeactivationId()
		{
			if (Type != NLicenseInfoType.License && Type != NLicenseInfoType.Parametric)
			{
				throw new ApplicationException("Specified data is not license");
			}
			return NLicense.GenerateDeactivationIdForLicense(GetIdGenPath(), Data);
		}

		public void Deactivate()
		{
			if (Type != NLicenseInfoType.License && Type != NLicenseInfoType.Parametric)
			{
				throw new ApplicationException("Specified data is not license");
			}
			// The id is generated locally from this license before the online call that consumes
			// it.
			string id = GenerateDeactivationId();
			Deactivate(id);
		}


		public void Deactivate(string deactivationId)
		{
			if (Type != NLicenseInfoType.License && Type != NLicenseInfoType.Parametric)
			{
				throw new ApplicationException("Specified data is not license");
			}
			NLicense.DeactivateOnlineWithId(Data, deactivationId);
		}

		protected static string GetIdGenPath()
		{
			string name = "id_gen.exe";
			// On Unix and MacOSX the tool name has no .exe extension.
			if (Environment.OSVersion.Platform == PlatformID.Unix || Environment.OSVersion.Platform == PlatformID.MacOSX)
			{
				name = "id_gen";
			}
			return System.IO.Path.Combine(Utilities.GetCurrentApplicationLocation(), name);
		}

		private static string CleanSerialNumber(string sn)
		{
			StringBuilder builder = new StringBuilder(sn.Length);
			sn = sn.ToUpper().Trim();
			// Upper-cases first, so lower-case hex letters survive; every other character is
			// dropped. Example: " 0a1b-2c3d " becomes "0A1B-2C3D".
			foreach (char c in sn.Where(t => 
				((t >= '0' && t <= '9') || (t >= 'A' && t <= 'F') || t == '-' || t == ':') && !(t == '\r' || t == '\n')))
			{
				builder.Append(c);
			}
			return builder.ToString();
		}

		protected static string StripWhitespace(string s)
		{
			// Removes only spaces, CR and LF; tabs remain.
			return s.Replace(" ", "").Replace("\r", "").Replace("\n", "");
		}

		protected static string StripComments(string c)
		{
			// The split drops empty lines, and any line whose first non-blank character is '#' is
			// removed. The remaining lines are rejoined with line breaks, which StripWhitespace
			// later removes.
			var lines = c.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
			StringBuilder builder = new StringBuilder();
			foreach (var line in lines.Where(str => !str.Trim().StartsWith("#")))
			{
				builder.AppendLine(line);
			}
			return builder.ToString();
		}
	}
}
