// Stands in for Torrimex.Toolkit.LanguageTranslation.LT, the outside translation service. It reads
// the library's string table Strings/en.txt ("key=value" lines) beside this assembly or beside the
// assembly that first asks for a text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Torrimex.Toolkit.LanguageTranslation
{
	/// <summary>
	/// Looks texts up by key in the string table, which is read on first use.
	/// </summary>
	public static class LT
	{
		private const string TablePath = "Strings/en.txt";
		private const string NotFound = "*RTNF*";
		private static Dictionary<string, string> _table;

		/// <summary>
		/// The culture numbers are written and read with.
		/// </summary>
		public static CultureInfo NumberFmt
		{
			get { return CultureInfo.InvariantCulture; }
		}

		/// <summary>
		/// The decimal separator of NumberFmt.
		/// </summary>
		public static string DecimalSeparator
		{
			get { return NumberFmt.NumberFormat.NumberDecimalSeparator; }
		}

		/// <summary>
		/// Returns the text for the key, or "*RTNF*" when the table lacks the key.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string Get(string key)
		{
			return Lookup(key, Assembly.GetCallingAssembly()) ?? NotFound;
		}

		/// <summary>
		/// Returns the text for the key, or the key itself when the table lacks it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string GetOptional(string key)
		{
			return Lookup(key, Assembly.GetCallingAssembly()) ?? key;
		}

		private static string Lookup(string key, Assembly caller)
		{
			if (_table == null)
				_table = Load(caller);
			string text;
			return key != null && _table.TryGetValue(key, out text) ? text : null;
		}

		private static Dictionary<string, string> Load(Assembly caller)
		{
			Dictionary<string, string> table = new Dictionary<string, string>();
			foreach (Assembly assembly in new Assembly[] { typeof(LT).Assembly, caller })
			{
				// CodeBase, not Location: a shadow-copied assembly has only its code in Location.
				string path = Path.Combine(Path.GetDirectoryName(new Uri(assembly.CodeBase).LocalPath), TablePath);
				if (!File.Exists(path))
					continue;
				foreach (string line in File.ReadAllLines(path))
				{
					int split = line.IndexOf('=');
					if (split > 0)
						table[line.Substring(0, split)] = line.Substring(split + 1);
				}
				break;
			}
			return table;
		}
	}
}
