// Stands in for Easy Save 2's ES2Type: writes and reads one type's values; subclasses name their type.
using System;
using UnityEngine;

public abstract class ES2Type
{
	public Type type;
	public byte key;

	public ES2Type(Type type)
	{
		this.type = type;
	}

	public abstract void Write(object data, ES2Writer writer);
	public abstract object Read(ES2Reader reader);

	public virtual void Read(ES2Reader reader, object c)
	{
		throw new NotSupportedException("ES2: " + GetType().Name + " cannot load into an existing object");
	}

	// A component gets a new, inactive GameObject to live on (no messages run on it); anything else is constructed.
	protected static T GetOrCreate<T>()
	{
		if (typeof(Component).IsAssignableFrom(typeof(T)))
		{
			GameObject holder = new GameObject(typeof(T).Name);
			holder.SetActive(false);
			return (T)(object)holder.AddComponent(typeof(T));
		}
		return Activator.CreateInstance<T>();
	}
}
