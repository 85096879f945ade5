/*
 * Saves and loads a TowerMain's tag and TowerName as strings, then its cost, RefundAmount, range
 * and level as ints, through ES2.
 */
using UnityEngine;
using System;
using ES2Types;

public class ES2UserType_TowerMain : ES2Type
{
	public ES2UserType_TowerMain() : base(typeof(TowerMain)){}

	public override void Write(object obj, ES2Writer writer)
	{
		TowerMain main = (TowerMain)obj;
		writer.Write(main.tag);
		writer.Write(main.TowerName);
		writer.Write(main.cost);
		writer.Write(main.RefundAmount);
		writer.Write(main.range);
		writer.Write(main.level);
	}

	public override object Read(ES2Reader reader)
	{
		TowerMain main = ES2Type.GetOrCreate<TowerMain>();
		Read(reader, main);
		return main;
	}

	public override void Read(ES2Reader reader, object c)
	{
		// Reads must follow Write's order: two strings, then four ints. Swapping two int fields
		// here would still load without error but put the values in the wrong fields.
		TowerMain main = (TowerMain)c;
		main.tag = reader.Read<System.String>();
		main.TowerName = reader.Read<System.String>();
		main.cost = reader.Read<System.Int32>();
		main.RefundAmount = reader.Read<System.Int32>();
		main.range = reader.Read<System.Int32>();
		main.level = reader.Read<System.Int32>();
	}
}
