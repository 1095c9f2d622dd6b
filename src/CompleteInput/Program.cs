/*
 * Buffers standard-input lines until one ends with the #EOL# marker, asks PowerShell's completion
 * engine for completions at the end of that text, and prints them as indented JSON with enum
 * names.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Management.Automation;
using System.Text;

namespace CompleteInput
{
    class Program
    {
        static void Main(string[] args)
        {
            PowerShell ps = PowerShell.Create();
            StringBuilder sb = new StringBuilder();
            while (true)
            {
                string line = Console.ReadLine();
                // At end of input, buffered lines without a marker are dropped.
                if (line == null) return;
                if (!line.EndsWith("#EOL#", StringComparison.InvariantCulture))
                {
                    sb.AppendLine(line);
                    continue;
                }
                else
                {
                    // The marker is stripped and no newline is added, so the text ends at the last
                    // typed character.
                    sb.Append(line.Substring(0, line.Length - "#EOL#".Length));

                    // The cursor index is the full text length, so completion applies at the very
                    // end.
                    var completionResults = CommandCompletion.CompleteInput(sb.ToString(), sb.ToString().Length, null, ps);
                    var content = JsonConvert.SerializeObject(
                        completionResults,
                        Formatting.Indented,
                        new StringEnumConverter()
                    );

                    Console.WriteLine(content);
                    // Clearing keeps each request independent of the previous one.
                    sb.Clear();
                }
            }
        }
    }
}
