/*
 * Inspects library files on disk and loads native libraries through whichever loader suits the
 * platform. For .dll paths, GetDllType reads the PE header to tell managed from unmanaged files.
 * By suffix, GetDllExports and GetDllPlatform hand the file to ElfFile, DwarfFile or PeFile to
 * read exports and bitness. Native loading goes through an INativeMethods implementation chosen
 * lazily in NativeMethods, and LoadUnmanaged changes the error mode and current directory only for
 * the duration of each load. ObtainLicense and ReleaseLicense share one cached NLicensing handle
 * in _nlicensing, which must be loaded by ObtainLicense before ReleaseLicense does anything.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.InteropServices;
using System.Text;
using Neurotec.ActivationWizard.Misc;

namespace Neurotec.ActivationWizard.Misc
{
	/// <summary>
	/// All members are static, so the cached loader and licensing handle are shared by every caller
	/// in the process.
	/// </summary>
	public class DllOperations
	{
		/// <summary>
		/// Null until NativeMethods is first read; after that it holds the loader picked for the
		/// running platform.
		/// </summary>
		private static DllOperations.INativeMethods _nativeMethods;
		private static DllOperations.INativeMethods NativeMethods
		{
			get
			{
				// The platform is checked once and the chosen implementation is reused. On an
				// unsupported platform the field stays null, so every access throws again.
				if (DllOperations._nativeMethods == null)
				{
					PlatformId platform = Platform.Current;
					if (platform == PlatformId.Win32_x86 || platform == PlatformId.Win64_x64)
					{
						DllOperations._nativeMethods = new DllOperations.NativeMethodsWindows();
					}
					else if (platform >= PlatformId.Linux_x86 && platform - PlatformId.Linux_x86 <= 3)
					{
						DllOperations._nativeMethods = new DllOperations.NativeMethodsUnix();
					}
					if (DllOperations._nativeMethods == null)
					{
						throw new Exception("Current platform is not supported");
					}
				}
				return DllOperations._nativeMethods;
			}
		}
		/// <summary>
		/// Turns a bare or mis-suffixed library path into the platform's file name. Example:
		/// "NCore" has an empty directory and extension, so Windows gives "NCore.dll" and the Linux
		/// range gives "libNCore.so". A Windows path "x\foo.txt" becomes "x\foo.dll".
		/// </summary>
		public static string GetPlatformDllName(string path)
		{
			string directoryName = Path.GetDirectoryName(path);
			if (directoryName == null)
			{
				throw new Exception("Dll file directory name is null");
			}
			string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(path);
			string extension = Path.GetExtension(path);
			if (extension == null)
			{
				throw new Exception("Dll file extension is null");
			}
			string dllExtension = DllOperations.DllExtension;
			PlatformId platform = Platform.Current;
			if (platform == PlatformId.Win32_x86 || platform == PlatformId.Win64_x64)
			{
				// The extension includes its dot (".dll") while DllExtension has none, so Contains
				// rather than equality is used. A path already carrying the right extension is
				// returned unchanged.
				if (extension.Contains(dllExtension))
				{
					return path;
				}
				return Path.Combine(directoryName, string.Format("{0}.{1}", fileNameWithoutExtension, dllExtension));
			}
			if (platform >= PlatformId.Linux_x86 && platform - PlatformId.Linux_x86 <= 3)
			{
				if (extension.Contains(dllExtension))
				{
					return path;
				}
				return Path.Combine(directoryName, string.Format("lib{0}.{1}", fileNameWithoutExtension, dllExtension));
			}
			throw new Exception("Current platform is not supported");
		}
		public static string DllExtension
		{
			get
			{
				return DllOperations.GetDllExtension(Platform.Current);
			}
		}
		/// <summary>
		/// Returns the extension without a leading dot. Callers use it both for building names and
		/// for EndsWith tests.
		/// </summary>
		public static string GetDllExtension(PlatformId platform)
		{
			switch (platform)
			{
			case PlatformId.Win32_x86:
			case PlatformId.Win64_x64:
				return "dll";
			case PlatformId.Linux_x86:
			case PlatformId.Linux_x86_64:
				return "so";
			case PlatformId.MacOSX_32:
			case PlatformId.MacOSX_64:
			case PlatformId.MacOSX_universal:
				return "dylib";
			default:
				throw new Exception("Platform is not supported");
			}
		}
		/// <summary>
		/// Managed and non-library files yield an empty array. Only unmanaged files are parsed for
		/// their export table.
		/// </summary>
		public static string[] GetExports(string path)
		{
			if (DllOperations.GetDllType(path) == DllType.Unmanaged)
			{
				bool is64Bits;
				return DllOperations.GetDllExports(path, out is64Bits);
			}
			return new string[0];
		}
		/// <summary>
		/// Scans every loaded type for a public static field named NativeModule, skipping types and
		/// fields marked Obsolete. It reads the Activated property from the first match it finds
		/// through reflection. It returns null when no type qualifies.
		/// </summary>
		private static SimpleLibraryInfo GetInfoForManagedHelper(string path)
		{
			Type[] types = Assembly.LoadFrom(path).GetTypes();
			for (int i = 0; i < types.Length; i++)
			{
				Type type = types[i];
				if (type.GetCustomAttributes(typeof(ObsoleteAttribute), false).Length == 0)
				{
					FieldInfo field = type.GetField("NativeModule");
					if (!(field == null) && field.IsStatic && field.IsPublic && field.GetCustomAttributes(typeof(ObsoleteAttribute), false).Length == 0)
					{
						object value = field.GetValue(null);
						Type valueType = value.GetType();
						SimpleLibraryInfo info = new SimpleLibraryInfo();
						PropertyInfo property = valueType.GetProperty("Activated");
						info.Activated = (string)property.GetValue(value, null);
						return info;
					}
				}
			}
			return null;
		}
		/// <summary>
		/// Loads the library, reads its export names and calls the first resolvable export ending
		/// in "&lt;name&gt;ModuleOf", where name is the file name without a "lib" prefix. It then
		/// passes the returned handle to NModuleGetActivatedA from NCore in the same folder. The
		/// finally block unloads both libraries only when unloadDll is set.
		/// </summary>
		private static SimpleLibraryInfo GetInfoForUnmanagedHelper(string path, bool unloadDll)
		{
			IntPtr module = DllOperations.LoadUnmanaged(path);
			IntPtr coreModule = IntPtr.Zero;
			if (module == IntPtr.Zero)
			{
				throw new Exception("Failed to load unmanaged dll");
			}
			try
			{
				string name = Path.GetFileNameWithoutExtension(path);
				bool is64Bits;
				string[] dllExports = DllOperations.GetDllExports(path, out is64Bits);
				// Rejects a 64-bit file when the current process uses 4-byte pointers.
				if (is64Bits && !DllOperations.IsComputer64())
				{
					throw new Exception("This program or computer is not x64 system, error while trying to load x64 file");
				}
				if (name == null)
				{
					throw new Exception("There are no name specified");
				}
				if (dllExports == null || dllExports.Length == 0)
				{
					throw new Exception("There are no exports in an unmanaged dll");
				}
				if (name.StartsWith("lib"))
				{
					name = name.Substring(3);
				}
				string searchFor = string.Format("{0}ModuleOf", name);
				List<string> moduleOfExports = (from t in dllExports
				where t.EndsWith(searchFor)
				select t).ToList<string>();
				// No matching export gives an empty info object rather than null.
				if (moduleOfExports.Count == 0)
				{
					return new SimpleLibraryInfo();
				}
				// The body returns on the first function pointer that resolves, so at most one
				// ModuleOf export is ever called. With the Unix loader, GetProcAddress throws
				// instead of returning zero, so the zero filter only matters on Windows.
				foreach (NModuleModuleOf moduleOf in from pAddressOfFunctionToCall in (from t in moduleOfExports
				                                                                       select DllOperations.NativeMethods.GetProcAddress(module, t) into pAddressOfFunctionToCall
				                                                                       where pAddressOfFunctionToCall != IntPtr.Zero
				                                                                       select pAddressOfFunctionToCall)
				                                     select (DllOperations.NModuleModuleOf)Marshal.GetDelegateForFunctionPointer(pAddressOfFunctionToCall, typeof(DllOperations.NModuleModuleOf)))
				{
					coreModule = DllOperations.LoadUnmanaged(Path.Combine(Path.GetDirectoryName(path), DllOperations.GetPlatformDllName("NCore")));
					IntPtr procAddress = DllOperations.NativeMethods.GetProcAddress(coreModule, "NModuleGetActivatedA");
					if (procAddress == IntPtr.Zero)
					{
						throw new Exception("Failed to find NModuleGetActivatedA function to call");
					}
					DllOperations.NModuleGetString getActivated = (DllOperations.NModuleGetString)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(DllOperations.NModuleGetString));
					SimpleLibraryInfo info = new SimpleLibraryInfo();
					IntPtr hValue;
					if (moduleOf(out hValue) < 0)
					{
						throw new Exception(string.Format("ModuleOf function call failed: {0}", path));
					}
					info.Activated = DllOperations.GetString(hValue, getActivated);
					return info;
				}
				return null;
			}
			finally
			{
				if (unloadDll)
				{
					DllOperations.UnloadUnmanaged(coreModule);
					DllOperations.UnloadUnmanaged(module);
				}
			}
		}
		/// <summary>
		/// Uses a two-call protocol. A call with a null buffer and zero size returns the length. A
		/// buffer of length+1 bytes leaves room for the terminator before the second call fills it.
		/// A negative return from the first call is reported as an error.
		/// </summary>
		private static string GetString(IntPtr hModule, DllOperations.NModuleGetString getString)
		{
			IntPtr buffer = IntPtr.Zero;
			string result;
			try
			{
				int length = getString(hModule, IntPtr.Zero, UIntPtr.Zero);
				if (length < 0)
				{
					throw new Exception(string.Format("Error ({0}) while calling get string function", length));
				}
				buffer = Marshal.AllocHGlobal(length + 1);
				if (getString(hModule, buffer, new UIntPtr((uint)(length + 1))) < 0)
				{
					throw new Exception(string.Format("Error ({0}) while calling get string function", length));
				}
				result = Marshal.PtrToStringAnsi(buffer);
			}
			finally
			{
				if (buffer != IntPtr.Zero)
				{
					Marshal.FreeHGlobal(buffer);
				}
			}
			return result;
		}
		/// <summary>
		/// Suppresses the loader's error dialogs and makes the library's folder the current
		/// directory for the duration of the load. Both settings are restored in finally even when
		/// loading throws. On Unix SetErrorMode returns 0, so the restore is a no-op.
		/// </summary>
		private static IntPtr LoadUnmanaged(string path)
		{
			uint currentMode = 0u;
			string currentDirectory = Environment.CurrentDirectory;
			IntPtr result;
			try
			{
				currentMode = DllOperations.NativeMethods.SetErrorMode(DllOperations.ErrorModes.SemFailcriticalErrors | DllOperations.ErrorModes.SemNoOpenFileErrorBox);
				string directoryName = Path.GetDirectoryName(path);
				if (directoryName == null)
				{
					throw new Exception("Path directory name is null");
				}
				Environment.CurrentDirectory = directoryName;
				result = DllOperations.NativeMethods.LoadLibrary(path);
			}
			finally
			{
				DllOperations.NativeMethods.SetErrorMode((DllOperations.ErrorModes)currentMode);
				Environment.CurrentDirectory = currentDirectory;
			}
			return result;
		}
		/// <summary>
		/// A zero handle is ignored. This lets callers release handles that were never loaded, such
		/// as coreModule when no ModuleOf export resolved.
		/// </summary>
		private static void UnloadUnmanaged(IntPtr pDll)
		{
			if (pDll != IntPtr.Zero)
			{
				DllOperations.NativeMethods.FreeLibrary(pDll);
			}
		}
		/// <summary>
		/// The suffix picks the parser: ".so" goes to ElfFile, ".dylib" goes to DwarfFile, and
		/// anything else is read as a PE image. The out flag comes from the same parser that
		/// produced the names.
		/// </summary>
		private static string[] GetDllExports(string path, out bool is64Bits)
		{
			if (path.EndsWith(DllOperations.GetDllExtension(PlatformId.Linux_x86)))
			{
				ElfFile elfFile = new ElfFile(path);
				string[] exportedNames = elfFile.GetExportedNames();
				is64Bits = elfFile.Is64Bit();
				return exportedNames;
			}
			if (path.EndsWith(DllOperations.GetDllExtension(PlatformId.MacOSX_universal)))
			{
				DwarfFile dwarfFile = new DwarfFile(path);
				string[] exportedNames = dwarfFile.GetExportedNames();
				is64Bits = dwarfFile.Is64Bit();
				return exportedNames;
			}
			using (PeFile peFile = new PeFile(path))
			{
				string[] exportedNames = peFile.GetExportedNames();
				is64Bits = peFile.IsPe32Plus();
				return exportedNames;
			}
		}
		/// <summary>
		/// ".so" and ".dylib" files report only x86 or x64. A PE32+ image is x64 before any managed
		/// check, so AnyCpu is returned only for a 32-bit-format managed image whose metadata says
		/// MSIL.
		/// </summary>
		public static DllPlatform GetDllPlatform(string fileName)
		{
			if (fileName.EndsWith(DllOperations.GetDllExtension(PlatformId.Linux_x86)))
			{
				if (new ElfFile(fileName).Is64Bit())
				{
					return DllPlatform.x64;
				}
				return DllPlatform.x86;
			}
			else
			{
				if (fileName.EndsWith(DllOperations.GetDllExtension(PlatformId.MacOSX_universal)))
				{
					if (new DwarfFile(fileName).Is64Bit())
					{
						return DllPlatform.x64;
					}
					return DllPlatform.x86;
				}
				using (PeFile peFile = new PeFile(fileName))
				{
					if (peFile.IsPe32Plus())
					{
						return DllPlatform.x64;
					}
				}
				if (DllOperations.IsDotNetAssembly(fileName) && DllOperations.IsAnyCpuLibrary(fileName))
				{
					return DllPlatform.AnyCpu;
				}
				return DllPlatform.x86;
			}
		}
		/// <summary>
		/// Returns true only when the metadata's processor architecture is MSIL.
		/// </summary>
		public static bool IsAnyCpuLibrary(string fileName)
		{
			ProcessorArchitecture architecture;
			using (FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
			{
				architecture = AssemblyMetadata.ReadAssemblyMetadata(fileStream).ProcessorArchitecture;
			}
			return architecture == ProcessorArchitecture.MSIL;
		}
		/// <summary>
		/// Reads a 32-bit offset stored at byte 60, then a 16-bit magic 24 bytes past it. Only
		/// magic 267 or 523 is accepted, and any other value throws. The result is whether a 32-bit
		/// value further in is nonzero. Example: with offset 128 and magic 267, that value is read
		/// at 128+24+96+112 = 360; with magic 523 it is read 16 bytes later.
		/// </summary>
		public static bool IsDotNetAssembly(string fileName)
		{
			bool result;
			using (FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
			{
				using (BinaryReader binaryReader = new BinaryReader(fileStream))
				{
					fileStream.Position = 60L;
					uint peHeaderOffset = binaryReader.ReadUInt32();
					fileStream.Position = peHeaderOffset + 24u;
					ushort magic = binaryReader.ReadUInt16();
					int dataDirectoryOffset;
					if (magic != 267)
					{
						if (magic != 523)
						{
							throw new Exception("Invalid Image Format");
						}
						dataDirectoryOffset = 112;
					}
					else
					{
						dataDirectoryOffset = 96;
					}
					fileStream.Position = peHeaderOffset + 24u + (uint)dataDirectoryOffset + 112u;
					result = (binaryReader.ReadUInt32() != 0u);
				}
			}
			return result;
		}
		/// <summary>
		/// The path is lowercased and tested against "dll" without a dot. Such files are opened and
		/// probed, and any exception while reading them, including an unknown magic, gives NotDll.
		/// ".so" and ".dylib" paths are marked Unmanaged without opening the file.
		/// </summary>
		public static DllType GetDllType(string path)
		{
			string lowerPath = path.ToLower();
			if (!lowerPath.EndsWith(DllOperations.GetDllExtension(PlatformId.Win32_x86)))
			{
				if (lowerPath.EndsWith(DllOperations.GetDllExtension(PlatformId.Linux_x86)) || lowerPath.EndsWith(DllOperations.GetDllExtension(PlatformId.MacOSX_universal)))
				{
					return DllType.Unmanaged;
				}
				return DllType.NotDll;
			}
			else
			{
				try
				{
					if (DllOperations.IsDotNetAssembly(path))
					{
						return DllType.Managed;
					}
					return DllType.Unmanaged;
				}
				catch
				{
				}
				return DllType.NotDll;
			}
		}
		/// <summary>
		/// Compares the first four bytes against fixed signatures. Three byte patterns are accepted
		/// on macOS and one elsewhere.
		/// </summary>
		public static bool IsUnixBinary(string fileName)
		{
			using (FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
			{
				using (BinaryReader binaryReader = new BinaryReader(fileStream))
				{
					if (Platform.IsMacOsX)
					{
						byte[] machMagic = binaryReader.ReadBytes(4);
						if ((machMagic[0] == 202 && machMagic[1] == 254 && machMagic[2] == 186 && machMagic[3] == 190) || (machMagic[0] == 206 && machMagic[1] == 250 && machMagic[2] == 237 && machMagic[3] == 254) || (machMagic[0] == 207 && machMagic[1] == 250 && machMagic[2] == 237 && machMagic[3] == 254))
						{
							return true;
						}
					}
					else
					{
						byte[] elfMagic = binaryReader.ReadBytes(4);
						if (elfMagic[0] == 127 && elfMagic[1] == 69 && elfMagic[2] == 76 && elfMagic[3] == 70)
						{
							return true;
						}
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Reflects the current process, not the machine: a 32-bit process on a 64-bit OS has
		/// 4-byte pointers and gets false.
		/// </summary>
		public static bool IsComputer64()
		{
			return IntPtr.Size > 4;
		}
		public static SimpleLibraryInfo GetInfo(string path, bool reflectionOnly)
		{
			DllType dllType = DllOperations.GetDllType(path);
			return DllOperations.GetInfo(path, dllType, reflectionOnly);
		}
		/// <summary>
		/// Managed and unmanaged files get the same version, creation-time and path data. Any other
		/// type raises NotSupportedException, which is rethrown. Other failures, such as file
		/// access errors, come back as an info object carrying the exception message.
		/// </summary>
		public static SimpleLibraryInfo GetInfo(string path, DllType type, bool reflectionOnly)
		{
			try
			{
				if (type != DllType.Managed)
				{
					if (type == DllType.Unmanaged)
					{
						return new SimpleLibraryInfo
						{
							VersionInfo = FileVersionInfo.GetVersionInfo(path),
							CreationTime = File.GetCreationTime(path),
							Path = path,
							Type = type
						};
					}
				}
				else
				{
					return new SimpleLibraryInfo
					{
						VersionInfo = FileVersionInfo.GetVersionInfo(path),
						CreationTime = File.GetCreationTime(path),
						Path = path,
						Type = type
					};
				}
				throw new NotSupportedException();
			}
			catch (NotSupportedException)
			{
				throw;
			}
			catch (Exception ex)
			{
				// The version info that failed is not read again; a missing file gets the default
				// creation time.
				return new SimpleLibraryInfo
				{
					CreationTime = File.GetCreationTime(path),
					Path = path,
					Type = type,
					Exception = ex.Message
				};
			}
		}
		/// <summary>
		/// Loads NLicensing from the folder path on first use and keeps the handle for later calls.
		/// It resolves NLicenseObtainA on every call and passes the three strings as ANSI buffers
		/// that are freed in finally. A negative return code throws.
		/// </summary>
		public static bool ObtainLicense(string path, string server, string port, string license)
		{
			if (DllOperations._nlicensing == IntPtr.Zero)
			{
				// On Unix a failed load throws inside LoadLibrary, so the zero check below is
				// reached only with the Windows loader.
				DllOperations._nlicensing = DllOperations.LoadUnmanaged(Path.Combine(path, DllOperations.GetPlatformDllName("NLicensing")));
				if (DllOperations._nlicensing == IntPtr.Zero)
				{
					throw new Exception("Failed to load NLicensing");
				}
			}
			IntPtr serverPtr = IntPtr.Zero;
			IntPtr portPtr = IntPtr.Zero;
			IntPtr licensePtr = IntPtr.Zero;
			bool result;
			try
			{
				IntPtr procAddress = DllOperations.NativeMethods.GetProcAddress(DllOperations._nlicensing, "NLicenseObtainA");
				if (procAddress == IntPtr.Zero)
				{
					throw new Exception("Failed to find NLicenseObtainA function to call");
				}
				DllOperations.NLicenseObtainA nLicenseObtainA = (DllOperations.NLicenseObtainA)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(DllOperations.NLicenseObtainA));
				serverPtr = Marshal.StringToHGlobalAnsi(server);
				portPtr = Marshal.StringToHGlobalAnsi(port);
				licensePtr = Marshal.StringToHGlobalAnsi(license);
				bool obtained;
				int errorCode = nLicenseObtainA(serverPtr, portPtr, licensePtr, out obtained);
				if (errorCode < 0)
				{
					throw new Exception(string.Format("Failed to call NLicenseObtainA ({0})", errorCode));
				}
				result = obtained;
			}
			catch
			{
				DllOperations.UnloadUnmanaged(DllOperations._nlicensing);
				DllOperations._nlicensing = IntPtr.Zero;
				throw;
			}
			finally
			{
				if (serverPtr != IntPtr.Zero)
				{
					Marshal.FreeHGlobal(serverPtr);
				}
				if (portPtr != IntPtr.Zero)
				{
					Marshal.FreeHGlobal(portPtr);
				}
				if (licensePtr != IntPtr.Zero)
				{
					Marshal.FreeHGlobal(licensePtr);
				}
			}
			return result;
		}
		/// <summary>
		/// Returns at once when NLicensing is not loaded. Failures are written to the console and
		/// not thrown, so callers cannot tell whether the release succeeded. The library is
		/// unloaded and the handle cleared only when unloadDll is set, even if the release call
		/// failed.
		/// </summary>
		public static void ReleaseLicense(string license, bool unloadDll)
		{
			if (DllOperations._nlicensing == IntPtr.Zero)
			{
				return;
			}
			IntPtr licensePtr = IntPtr.Zero;
			try
			{
				IntPtr procAddress = DllOperations.NativeMethods.GetProcAddress(DllOperations._nlicensing, "NLicenseReleaseA");
				if (procAddress == IntPtr.Zero)
				{
					throw new Exception("Failed to find NLicenseReleaseA function to call");
				}
				DllOperations.NLicenseReleaseA nLicenseReleaseA = (DllOperations.NLicenseReleaseA)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(DllOperations.NLicenseReleaseA));
				licensePtr = Marshal.StringToHGlobalAnsi(license);
				int errorCode = nLicenseReleaseA(licensePtr);
				if (errorCode < 0)
				{
					throw new Exception(string.Format("Failed to call NLicenseReleaseA ({0})", errorCode));
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine("Failed to release license: " + ex.Message);
			}
			finally
			{
				if (licensePtr != IntPtr.Zero)
				{
					Marshal.FreeHGlobal(licensePtr);
				}
				if (unloadDll)
				{
					DllOperations.UnloadUnmanaged(DllOperations._nlicensing);
					DllOperations._nlicensing = IntPtr.Zero;
				}
			}
		}
		/// <summary>
		/// Handle of the loaded NLicensing library shared by ObtainLicense and ReleaseLicense; zero
		/// means not loaded.
		/// </summary>
		private static IntPtr _nlicensing = IntPtr.Zero;
		/// <summary>
		/// Passes each call straight to kernel32, so failures come back as zero or false rather
		/// than exceptions.
		/// </summary>
		internal class NativeMethodsWindows : DllOperations.INativeMethods
		{
			internal static class Imports
			{
				[DllImport("kernel32.dll", EntryPoint="SetErrorMode")]
				public static extern uint SetErrorMode(DllOperations.ErrorModes uMode);
				[DllImport("kernel32.dll", EntryPoint="LoadLibrary")]
				public static extern IntPtr LoadLibrary(string dllToLoad);
				[DllImport("kernel32.dll", EntryPoint="GetProcAddress")]
				public static extern IntPtr GetProcAddress(IntPtr hModule, string procedureName);
				[DllImport("kernel32.dll", EntryPoint="FreeLibrary")]
				public static extern bool FreeLibrary(IntPtr hModule);
				[DllImport("kernel32.dll", EntryPoint="GetLastError")]
				public static extern int GetLastError();
			}
			public uint SetErrorMode(DllOperations.ErrorModes uMode)
			{
				return DllOperations.NativeMethodsWindows.Imports.SetErrorMode(uMode);
			}
			public IntPtr LoadLibrary(string dllToLoad)
			{
				return DllOperations.NativeMethodsWindows.Imports.LoadLibrary(dllToLoad);
			}
			public IntPtr GetProcAddress(IntPtr hModule, string procedureName)
			{
				return DllOperations.NativeMethodsWindows.Imports.GetProcAddress(hModule, procedureName);
			}
			public bool FreeLibrary(IntPtr hModule)
			{
				return DllOperations.NativeMethodsWindows.Imports.FreeLibrary(hModule);
			}
			public int GetLastError()
			{
				return DllOperations.NativeMethodsWindows.Imports.GetLastError();
			}
		}
		/// <summary>
		/// Maps the Windows-style surface onto libdl. Load and lookup failures throw with the
		/// dlerror text instead of returning zero.
		/// </summary>
		internal class NativeMethodsUnix : DllOperations.INativeMethods
		{
			internal static class Imports
			{
				[DllImport("libdl", EntryPoint="dlopen")]
				public static extern IntPtr dlopen(string dllToLoad, int flags);
				[DllImport("libdl", EntryPoint="dlsym")]
				public static extern IntPtr dlsym(IntPtr hModule, string procedureName);
				[DllImport("libdl", EntryPoint="dlclose")]
				public static extern int dlclose(IntPtr hModule);
				[DllImport("libdl", EntryPoint="dlerror")]
				public static extern string dlerror();
			}
			/// <summary>
			/// There is no error-mode equivalent here, so it reports a previous mode of 0.
			/// </summary>
			public uint SetErrorMode(DllOperations.ErrorModes uMode)
			{
				return 0u;
			}
			public IntPtr LoadLibrary(string dllToLoad)
			{
				// Opens with a fixed flag value of 2.
				IntPtr handle = DllOperations.NativeMethodsUnix.Imports.dlopen(dllToLoad, 2);
				if (handle == IntPtr.Zero)
				{
					throw new Exception("dlopen failed: " + DllOperations.NativeMethodsUnix.Imports.dlerror());
				}
				return handle;
			}
			public IntPtr GetProcAddress(IntPtr hModule, string procedureName)
			{
				IntPtr address = DllOperations.NativeMethodsUnix.Imports.dlsym(hModule, procedureName);
				if (address == IntPtr.Zero)
				{
					throw new Exception("dlsym failed: " + DllOperations.NativeMethodsUnix.Imports.dlerror());
				}
				return address;
			}
			public bool FreeLibrary(IntPtr hModule)
			{
				// dlclose reports success as 0, which is turned into the bool the interface
				// expects.
				return DllOperations.NativeMethodsUnix.Imports.dlclose(hModule) == 0;
			}
			public int GetLastError()
			{
				return 0;
			}
		}
		/// <summary>
		/// Flag values that are combined with | and passed to SetErrorMode; the previous mode is
		/// cast back to this type to restore it.
		/// </summary>
		[Flags]
		internal enum ErrorModes : uint
		{
			SystemDefault = 0u,
			SemFailcriticalErrors = 1u,
			SemNoAlignmentFaultExcept = 4u,
			SemNoGpFaultErrorBox = 2u,
			SemNoOpenFileErrorBox = 32768u
		}
		/// <summary>
		/// Common loader surface so DllOperations never branches on platform when loading,
		/// resolving or freeing.
		/// </summary>
		internal interface INativeMethods
		{
			uint SetErrorMode(DllOperations.ErrorModes uMode);
			IntPtr LoadLibrary(string dllToLoad);
			IntPtr GetProcAddress(IntPtr hModule, string procedureName);
			bool FreeLibrary(IntPtr hModule);
			int GetLastError();
		}
		/// <summary>
		/// Callers of these native signatures treat a negative int result as failure. The bool out
		/// parameter is marshalled as a single byte.
		/// </summary>
		private delegate int NLicenseObtainA(IntPtr server, IntPtr port, IntPtr license, [MarshalAs(UnmanagedType.I1)] out bool obtained);
		private delegate int NLicenseReleaseA(IntPtr license);
		private delegate int NModuleGetString(IntPtr hModule, IntPtr szValue, UIntPtr valueSize);
		private delegate int NModuleModuleOf(out IntPtr hValue);
	}
}
