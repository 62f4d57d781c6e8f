using System.Collections.Generic;
using System.IO;

namespace NordaLia
{
    /// <summary>
    /// Reads a CSV file written by the program: one entry a line, each line split on commas.
    /// </summary>
    public class clsFileParser
    {
        /// <summary>
        /// Fields are neither unquoted nor trimmed, so a comma inside a field splits it. An empty
        /// line gives one empty field.
        /// </summary>
        public List<string[]> parseCSV(string path)
        {
            List<string[]> lines = new List<string[]>();
            foreach (string line in File.ReadAllLines(path))
            {
                lines.Add(line.Split(','));
            }
            return lines;
        }
    }
}
