/*
 * Saves and loads a TowerCoins object's CoinsEarned as a single int through ES2. The parameterless
 * Read gets or creates the object and fills it through the second Read.
 */
using UnityEngine;
using System;
using ES2Types;

public class ES2UserType_TowerCoins : ES2Type
{
	public ES2UserType_TowerCoins() : base(typeof(TowerCoins)){}

	public override void Write(object obj, ES2Writer writer)
	{
		TowerCoins coin = (TowerCoins)obj;
		writer.Write(coin.CoinsEarned);
	}

	public override object Read(ES2Reader reader)
	{
		TowerCoins coin = ES2Type.GetOrCreate<TowerCoins>();
		Read(reader, coin);
		return coin;
	}

	public override void Read(ES2Reader reader, object c)
	{
		TowerCoins coin = (TowerCoins)c;
		coin.CoinsEarned = reader.Read<System.Int32>();
	}
}
