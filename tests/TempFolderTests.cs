using System;
using System.IO;

/// <summary>
/// Gives each test a temp folder of its own, and after it deletes the folder and clears the
/// environment variables that point the stand-ins at test files.
/// </summary>
public abstract class TempFolderTests : IDisposable
{
	protected readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

	public virtual void Dispose()
	{
		Environment.SetEnvironmentVariable("NLICENSING_SERVICE_STATE", null);
		Environment.SetEnvironmentVariable("NLICENSE_DONGLES", null);
		Directory.Delete(_dir, true);
	}

	protected string WriteFile(string name, string text)
	{
		var path = Path.Combine(_dir, name);
		File.WriteAllText(path, text);
		return path;
	}
}
