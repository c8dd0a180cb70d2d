// The short host example: plays the application's part for the Asset Valuation module. It reads commands, one a
// line, from standard input or the file named on its command line, and after each prints what the user would see.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Welririx.Hosting;

namespace AssetValuationHost
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
			using (AppletHost host = new AppletHost())
			{
				string line;
				while ((line = input.ReadLine()) != null)
				{
					line = line.Trim();
					if (line.Length == 0 || line.StartsWith("#")) continue;
					Console.WriteLine("> " + line);
					Console.Write(Run(host, line));
					Console.WriteLine();
				}
			}
			return 0;
		}

		/// <summary>Runs one command and gives what the user sees.</summary>
		public static string Run(AppletHost host, string line)
		{
			List<string> words = Regex.Matches(line, "\"[^\"]*\"|\\S+").Cast<Match>().Select(m => m.Value).ToList();
			string command = words[0].ToLowerInvariant();
			switch (command)
			{
				case "open":
					host.Open(words[1], words.Skip(2).Select(Argument).ToArray());
					break;
				case "set":
					host.Set(words[1], words.Count > 2 ? Unquote(string.Join(" ", words.Skip(2))) : "");
					break;
				case "select":
					host.Select(words[1], words.Count > 2 ? words[2].Split(',').Select(int.Parse).ToArray() : new int[0]);
					break;
				case "rule":
					host.Rule(words[1], words.Skip(2).Select(Argument).ToArray());
					break;
				case "answer":
					host.Answer(words[1]);
					break;
				case "batch":
					host.Batch();
					break;
				case "show":
					return host.Show();
				default:
					return "unknown command: " + command + Environment.NewLine;
			}
			return host.Describe();
		}

		static string Unquote(string text)
		{
			return text.Length >= 2 && text.StartsWith("\"") && text.EndsWith("\"") ? text.Substring(1, text.Length - 2) : text;
		}

		/// <summary>An argument: 12 is an int, 1.5 a double, "text" a string, true/false a bool, null null.</summary>
		static object Argument(string word)
		{
			int i;
			double d;
			if (word == "null") return null;
			if (word == "true" || word == "false") return word == "true";
			if (word.StartsWith("\"")) return Unquote(word);
			if (int.TryParse(word, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) return i;
			if (double.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return d;
			return word;
		}
	}
}
