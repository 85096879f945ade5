/*
 * Saves and loads three TowerPerks flags, Laser, Air and FreezeLaser, as bools through ES2.
 */
using UnityEngine;
using System;
using ES2Types;

public class ES2UserType_TowerPerks : ES2Type
{
	public ES2UserType_TowerPerks() : base(typeof(TowerPerks)){}

	public override void Write(object obj, ES2Writer writer)
	{
		TowerPerks main = (TowerPerks)obj;
		writer.Write(main.Laser);
		writer.Write(main.Air);
		writer.Write(main.FreezeLaser);
	}

	public override object Read(ES2Reader reader)
	{
		TowerPerks main = ES2Type.GetOrCreate<TowerPerks>();
		Read(reader, main);
		return main;
	}

	public override void Read(ES2Reader reader, object c)
	{
		// The bools carry no names in the stream, so their order here must match Write or the
		// flags load into each other.
		TowerPerks main = (TowerPerks)c;
		main.Laser = reader.Read<System.Boolean>();
		main.Air = reader.Read<System.Boolean>();
		main.FreezeLaser = reader.Read<System.Boolean>();
	}
}
