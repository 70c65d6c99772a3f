/*
 * Rebuilds an object graph written by ArchiveWriter. `classes` maps each class name to the type to
 * create and its reader. `read` keeps the objects in creation order, so a positive number found
 * later points back into it. ReadClass reads an Int32 first: 0 gives null, a positive number gives
 * an earlier object, and a negative one is followed by a class name and a new object's fields. The
 * service provider is only forwarded through GetService.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Renvizo.Serialization
{
	/// <summary>
	/// Reads what ArchiveWriter wrote, creating each object from the type registered for its
	/// class name.
	/// </summary>
	public class ArchiveReader : BinaryReader, IServiceProvider
	{
		public delegate void ClassReader (ArchiveReader reader, object obj);

		private Dictionary <string, (Type Type, ClassReader Reader)> classes = new Dictionary <string, (Type, ClassReader)> ();
		private List <object> read = new List <object> ();
		private IServiceProvider services;

		public ArchiveReader (Stream input, IServiceProvider services) : base (input)
		{
			this.services = services;
		}

		public void AddClass (Type type, ClassReader classReader)
		{
			AddClass (type, type.FullName, classReader);
		}

		public void AddClass (Type type, string name, ClassReader classReader)
		{
			classes [name] = (type, classReader);
		}

		public object ReadClass ()
		{
			int number = ReadInt32 ();
			if (number == 0)
				return null;
			// The writer numbers objects from 1 in the order it first writes them, and the reader
			// appends them in that same order. The root document is therefore number 1, found at
			// read[0].
			if (number > 0)
				return read [number - 1];

			string name = ReadString ();
			(Type Type, ClassReader Reader) entry;
			if (!classes.TryGetValue (name, out entry))
				throw new InvalidDataException ("No reader is registered for " + name + ".");

			// Recorded before its fields are read, so that they can refer back to it.
			object obj = Activator.CreateInstance (entry.Type);
			read.Add (obj);
			entry.Reader (this, obj);
			return obj;
		}

		public void ReadCollection <T> (ICollection <T> collection)
		{
			int count = ReadInt32 ();
			for (int i = 0; i < count; i++)
				collection.Add ((T) ReadClass ());
		}

		public object GetService (Type serviceType)
		{
			// With no provider, as in RoundTrip's default, every lookup returns null.
			return services != null ? services.GetService (serviceType) : null;
		}
	}
}
