// Stands in for Easy Save 2's ES2Writer: writes values to the binary stream `writer` through their ES2Type.
using System.IO;
using ES2Types;

public class ES2Writer
{
	public BinaryWriter writer;

	public ES2Writer(Stream stream)
	{
		writer = new BinaryWriter(stream);
	}

	public void Write<T>(T data)
	{
		ES2TypeManager.GetES2Type(typeof(T)).Write(data, this);
	}

	public void Write<T>(T[] data)
	{
		ES2Type type = ES2TypeManager.GetES2Type(typeof(T));
		writer.Write(data.Length);
		foreach (T item in data) type.Write(item, this);
	}
}
