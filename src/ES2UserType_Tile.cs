/*
 * Saves and loads a Tile's tag, build, level and buildable values through ES2, as two strings, an
 * int and a bool.
 */
using UnityEngine;
using System;
using ES2Types;

public class ES2UserType_Tile : ES2Type
{
	public ES2UserType_Tile() : base(typeof(Tile)){}

	public override void Write(object obj, ES2Writer writer)
	{
		Tile tile = (Tile)obj;
		writer.Write(tile.tag);
		writer.Write(tile.build);
		writer.Write(tile.level);
		writer.Write(tile.buildable);
	}

	public override object Read(ES2Reader reader)
	{
		Tile tile = ES2Type.GetOrCreate<Tile>();
		Read(reader, tile);
		return tile;
	}

	public override void Read(ES2Reader reader, object c)
	{
		// Fields are read back in the same order Write emits them. Reordering either side shifts
		// every later value.
		Tile tile = (Tile)c;
		tile.tag = reader.Read<System.String>();
		tile.build = reader.Read<System.String>();
		tile.level = reader.Read<System.Int32>();
		tile.buildable = reader.Read<System.Boolean>();
	}
}
