// Stands in for Easy Save 2's built-in ES2Types of int, float, bool and string.
public sealed class ES2_int : ES2Type
{
	public ES2_int() : base(typeof(int)) {}
	public override void Write(object data, ES2Writer writer) { writer.writer.Write((int)data); }
	public override object Read(ES2Reader reader) { return reader.reader.ReadInt32(); }
}

public sealed class ES2_float : ES2Type
{
	public ES2_float() : base(typeof(float)) {}
	public override void Write(object data, ES2Writer writer) { writer.writer.Write((float)data); }
	public override object Read(ES2Reader reader) { return reader.reader.ReadSingle(); }
}

public sealed class ES2_bool : ES2Type
{
	public ES2_bool() : base(typeof(bool)) {}
	public override void Write(object data, ES2Writer writer) { writer.writer.Write((bool)data); }
	public override object Read(ES2Reader reader) { return reader.reader.ReadBoolean(); }
}

public sealed class ES2_string : ES2Type
{
	public ES2_string() : base(typeof(string)) {}
	public override void Write(object data, ES2Writer writer) { writer.writer.Write((string)data ?? ""); }
	public override object Read(ES2Reader reader) { return reader.reader.ReadString(); }
}
