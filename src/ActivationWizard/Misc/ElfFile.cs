/*
 * Reads an ELF shared object by running the external readelf tool once in the constructor and
 * keeping its text output as lines. The constructor also scans the section header listing for
 * debug sections. Is64Bit reads the Class field from the file header block. GetExportedNames
 * parses the symbol table rows for defined global functions. Every query reads the cached lines,
 * so readelf must be on the PATH when an ElfFile is constructed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Neurotec.ActivationWizard.Misc
{
    public class ElfFile
    {
        public ElfFile(String path)
        {
            ContainsDebugSymbols = false;
            using (var process = new Process()
                              {
                                  StartInfo =
                                      {
                                          FileName = "readelf",
                                          Arguments = String.Format("-hsSW \"{0}\"", path),
                                          UseShellExecute = false,
                                          RedirectStandardOutput = true,
                                          CreateNoWindow = true
                                      }
                              })
            {
                process.Start();
                _readelfOutput = process.StandardOutput.ReadToEnd().Split(new[] { Environment.NewLine }, StringSplitOptions.None);
                process.WaitForExit();
            }

            // Throws only when the whole output is a single line starting with "Error"; other
            // failures leave lines for the later parsers to reject.
            if ((_readelfOutput.Length <= 1) && _readelfOutput[0].StartsWith("Error"))
                throw new ApplicationException("Could not read ELF binary");

            bool isSectionHeaders = false;
            foreach (var line in _readelfOutput)
            {
                if (line.Contains("Section Headers:"))
                {
                    isSectionHeaders = true;
                }
                else if (isSectionHeaders)
                {
                    // A blank line ends the section listing, so only sections in that block are
                    // checked for ".debug_" names.
                    if (line == "")
                        break;

                    if (line.Contains(".debug_"))
                    {
                        ContainsDebugSymbols = true;
                        break;
                    }
                }
            }
        }

        public Boolean Is64Bit()
        {
            // Only the header block before the first blank line is searched. The result is true
            // only when the Class line contains "ELF64" and not "ELF32". It throws when no Class
            // line is present.
            foreach (var line in _readelfOutput.TakeWhile(line => line != "").Where(line => line.Contains("Class:")))
            {
                return !line.Contains("ELF32") && line.Contains("ELF64");
            }
            throw new ApplicationException("Could not determine ELF binary type");
        }

        public Boolean ContainsDebugSymbols
        {
            get;
            private set;
        }

        public String[] GetExportedNames()
        {
            List<String> tableEntries = new List<string>();

            // Seek to symbol table 
            int i = 0;
            for (; i < _readelfOutput.Length; i++)
                if (_readelfOutput[i].StartsWith("Symbol table"))
                    break;
            if (i >= _readelfOutput.Length)
                throw new ApplicationException("ELF binary does not contain symbol table");

            // Get number of symbol names
            var numberOfEntries = int.Parse(_readelfOutput[i].Split(' ')[4]);
            if ((numberOfEntries <= 0) || ((numberOfEntries + i) >= _readelfOutput.Length))
                throw new ApplicationException("ELF binary seems to contain invalid symbol table");

            // Parse line
            i += 2;
            while ((i < _readelfOutput.Length) && (numberOfEntries-- >=0))
            {
                var entries = _readelfOutput[i].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                // Exit on empty line
                if (entries.Length == 0)
                    break;

                // Columns after splitting are Num, Value, Size, Type, Bind, Vis, Ndx and Name. A
                // name is kept when its size is nonzero, its type is FUNC, its binding is GLOBAL
                // and its section index is not UND, so imported symbols are left out.
                if ((entries.Length >= 7) && (entries[2] != "0") && (entries[3] == "FUNC") && (entries[4] == "GLOBAL") && (entries[6] != "UND"))
                    tableEntries.Add(entries[7]);

                i++;
            }

            return tableEntries.ToArray();
        }

        private readonly String[] _readelfOutput;
    }
}
