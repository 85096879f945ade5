// Stands in for Easy Save 2 (ES2): saves, loads, checks and deletes values in files of the data folder.
// Path: "name?tag=t&encrypt=..&password=..". Each name is one text file in Application.persistentDataPath,
// one line per tag: "tag<TAB>type full name<TAB>base64 of the bytes its ES2Type writes". A path without
// tag is the file's only value (empty tag). Encryption is not rebuilt: the values stay plain and the
// passwords are not read. Loading a missing file or tag, or a tag of another type, throws.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using ES2Types;

public static class ES2
{
	public static void Save<T>(T data, string identifier)
	{
		ParsePath(identifier, out string file, out string tag, out _);
		var stream = new MemoryStream();
		new ES2Writer(stream).Write(data);
		var values = tag == "" ? new Dictionary<string, string[]>() : ReadFile(file);
		values[tag] = new[] { typeof(T).FullName, Convert.ToBase64String(stream.ToArray()) };
		WriteFile(file, values);
	}

	public static T Load<T>(string identifier)
	{
		ParsePath(identifier, out string file, out string tag, out _);
		if (!File.Exists(file))
			throw new FileNotFoundException("ES2: no file " + Path.GetFileName(file), file);
		if (!ReadFile(file).TryGetValue(tag, out string[] value))
			throw new KeyNotFoundException("ES2: no tag '" + tag + "' in " + Path.GetFileName(file));
		if (value[0] != typeof(T).FullName)
			throw new InvalidCastException("ES2: tag '" + tag + "' in " + Path.GetFileName(file) + " holds " + value[0] + ", not " + typeof(T).FullName);
		return new ES2Reader(new MemoryStream(Convert.FromBase64String(value[1]))).Read<T>();
	}

	public static bool Exists(string identifier)
	{
		ParsePath(identifier, out string file, out string tag, out bool tagged);
		if (!File.Exists(file)) return false;
		return !tagged || ReadFile(file).ContainsKey(tag);
	}

	public static void Delete(string identifier)
	{
		ParsePath(identifier, out string file, out string tag, out bool tagged);
		if (!File.Exists(file)) return;
		if (!tagged) { File.Delete(file); return; }
		var values = ReadFile(file);
		if (values.Remove(tag)) WriteFile(file, values);
	}

	static void ParsePath(string identifier, out string file, out string tag, out bool tagged)
	{
		int q = identifier.IndexOf('?');
		string name = q < 0 ? identifier : identifier.Substring(0, q);
		tag = "";
		tagged = false;
		if (q >= 0)
			foreach (string part in identifier.Substring(q + 1).Split('&'))
				if (part.StartsWith("tag=")) { tag = part.Substring(4); tagged = true; }
		file = Path.Combine(Application.persistentDataPath, name);
	}

	static Dictionary<string, string[]> ReadFile(string file)
	{
		var values = new Dictionary<string, string[]>();
		if (!File.Exists(file)) return values;
		foreach (string line in File.ReadAllLines(file))
		{
			string[] parts = line.Split('\t');
			if (parts.Length == 3) values[parts[0]] = new[] { parts[1], parts[2] };
		}
		return values;
	}

	static void WriteFile(string file, Dictionary<string, string[]> values)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		var lines = new List<string>();
		foreach (var pair in values) lines.Add(pair.Key + "\t" + pair.Value[0] + "\t" + pair.Value[1]);
		File.WriteAllLines(file, lines);
	}
}
