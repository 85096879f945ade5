// Stands in for Easy Save 2's ES2Reader: reads values from the binary stream `reader` through their ES2Type.
using System.IO;
using ES2Types;

public class ES2Reader
{
	public BinaryReader reader;

	public ES2Reader(Stream stream)
	{
		reader = new BinaryReader(stream);
	}

	public T Read<T>()
	{
		return (T)ES2TypeManager.GetES2Type(typeof(T)).Read(this);
	}

	public T[] ReadArray<T>(ES2Type type)
	{
		var data = new T[reader.ReadInt32()];
		for (int i = 0; i < data.Length; i++) data[i] = (T)type.Read(this);
		return data;
	}
}
