/*
 * Keeps settings as Key=Value text lines in a UTF-8 file and holds no state between calls but the
 * path. Each typed read goes through ReadString and each typed write through WriteString, and both
 * locate the key with FindKey. Writes rewrite the whole file. Lines above the first [Section]
 * header belong to no section and never match.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

/// <summary>
/// An INI file on disk: [Section] lines, then Key=Value lines. Section and key names match
/// without regard to case. Every read opens the file again and every write saves it at once, so
/// two IniFiles on one path see each other's values.
/// </summary>
public class IniFiles
{
	public string FileName;

	public IniFiles(string FileName)
	{
		this.FileName = FileName;
	}

	private List<string> ReadLines()
	{
		if (!File.Exists(FileName))
		{
			// A missing file reads as no lines, so every read returns its default.
			return new List<string>();
		}
		return new List<string>(File.ReadAllLines(FileName, Encoding.UTF8));
	}

	private static bool IsSection(string line, out string name)
	{
		string text = line.Trim();
		name = null;
		if (text.StartsWith("[") && text.EndsWith("]"))
		{
			name = text.Substring(1, text.Length - 2).Trim();
			return true;
		}
		return false;
	}

	/// <summary>
	/// Finds the line of Key inside Section: returns its index, or -1 with end set to the line
	/// after the section's last entry (-1 when the section is missing).
	/// </summary>
	private static int FindKey(List<string> lines, string Section, string Ident, out int end)
	{
		end = -1;
		bool inSection = false;
		for (int i = 0; i < lines.Count; i++)
		{
			string name;
			if (IsSection(lines[i], out name))
			{
				inSection = string.Equals(name, Section, StringComparison.OrdinalIgnoreCase);
				if (inSection)
				{
					// Setting end just past the header lets a key added to an empty section land
					// directly below it.
					end = i + 1;
				}
				continue;
			}
			if (!inSection)
			{
				continue;
			}
			int pos = lines[i].IndexOf('=');
			// pos > 0 skips lines with no '=' or with nothing before it, and the first matching
			// key wins if one repeats.
			if (pos > 0 && string.Equals(lines[i].Substring(0, pos).Trim(), Ident, StringComparison.OrdinalIgnoreCase))
			{
				return i;
			}
			// Blank lines do not move end, so a new key goes after the section's last entry rather
			// than after trailing blank lines.
			if (lines[i].Trim() != "")
			{
				end = i + 1;
			}
		}
		return -1;
	}

	public string ReadString(string Section, string Ident, string Default)
	{
		List<string> lines = ReadLines();
		int end;
		int i = FindKey(lines, Section, Ident, out end);
		if (i < 0)
		{
			// As with the Win32 profile calls, a missing key with no default reads as empty.
			return Default ?? "";
		}
		// Only the first '=' splits, so "Path=a=b" reads as "a=b".
		return lines[i].Substring(lines[i].IndexOf('=') + 1).Trim();
	}

	public int ReadInteger(string Section, string Ident, int Default)
	{
		int result;
		// Empty or non-numeric text falls back to Default.
		if (int.TryParse(ReadString(Section, Ident, ""), NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
		{
			return result;
		}
		return Default;
	}

	public bool ReadBool(string Section, string Ident, bool defaultValue)
	{
		string text = ReadString(Section, Ident, "");
		if (text == "")
		{
			return defaultValue;
		}
		bool result;
		if (bool.TryParse(text, out result))
		{
			return result;
		}
		// Text that is neither True nor False counts as true unless it is exactly "0", so "1"
		// reads true.
		return text != "0";
	}

	public float ReadFloat(string Section, string Ident, float Default)
	{
		float result;
		if (float.TryParse(ReadString(Section, Ident, ""), NumberStyles.Float, CultureInfo.InvariantCulture, out result))
		{
			return result;
		}
		return Default;
	}

	public double ReadDouble(string Section, string Ident, double Default)
	{
		double result;
		if (double.TryParse(ReadString(Section, Ident, ""), NumberStyles.Float, CultureInfo.InvariantCulture, out result))
		{
			return result;
		}
		return Default;
	}

	public void WriteString(string Section, string Ident, string Value)
	{
		List<string> lines = ReadLines();
		int end;
		int i = FindKey(lines, Section, Ident, out end);
		// Line breaks become spaces so the value stays on one line, and null is written as empty.
		string line = Ident + "=" + (Value ?? "").Replace("\r", " ").Replace("\n", " ");
		if (i >= 0)
		{
			lines[i] = line;
		}
		else if (end >= 0)
		{
			lines.Insert(end, line);
		}
		else
		{
			// A missing section is added at the end of the file.
			lines.Add("[" + Section + "]");
			lines.Add(line);
		}
		string folder = Path.GetDirectoryName(Path.GetFullPath(FileName));
		if (!Directory.Exists(folder))
		{
			Directory.CreateDirectory(folder);
		}
		// UTF8Encoding(false) writes no byte-order mark.
		File.WriteAllLines(FileName, lines.ToArray(), new UTF8Encoding(false));
	}

	public void WriteInteger(string Section, string Ident, int Value)
	{
		WriteString(Section, Ident, Value.ToString(CultureInfo.InvariantCulture));
	}

	public void WriteBool(string Section, string Ident, bool Value)
	{
		WriteString(Section, Ident, Value ? "1" : "0");
	}

	public void WriteFloat(string Section, string Ident, float Value)
	{
		// "R" formatting lets ReadFloat parse back the same value.
		WriteString(Section, Ident, Value.ToString("R", CultureInfo.InvariantCulture));
	}

	public void WriteDouble(string Section, string Ident, double Value)
	{
		WriteString(Section, Ident, Value.ToString("R", CultureInfo.InvariantCulture));
	}

	public void EraseSection(string Section)
	{
		List<string> lines = ReadLines();
		List<string> kept = new List<string>();
		bool inSection = false;
		foreach (string line in lines)
		{
			string name;
			if (IsSection(line, out name))
			{
				// The header line itself is dropped, and removal lasts until the next header.
				inSection = string.Equals(name, Section, StringComparison.OrdinalIgnoreCase);
			}
			if (!inSection)
			{
				kept.Add(line);
			}
		}
		// The file is rewritten only when lines were removed, so a missing file is not created.
		if (kept.Count != lines.Count)
		{
			File.WriteAllLines(FileName, kept.ToArray(), new UTF8Encoding(false));
		}
	}
}
