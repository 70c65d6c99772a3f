using System;
using System.Collections.Generic;
using System.IO;

namespace Renvizo.Serialization
{
	/// <summary>
	/// Writes an object graph as binary values. Each object goes in once, under the class name
	/// its type was registered with; later occurrences are written as references to it.
	/// </summary>
	public class ArchiveWriter : BinaryWriter
	{
		public delegate void ClassWriter (ArchiveWriter writer, object obj);

		private Dictionary <Type, (string Name, ClassWriter Writer)> classes = new Dictionary <Type, (string, ClassWriter)> ();
		private Dictionary <object, int> written = new Dictionary <object, int> (ReferenceEqualityComparer.Instance);

		public ArchiveWriter (Stream output) : base (output)
		{
		}

		public void AddClass (Type type, ClassWriter classWriter)
		{
			AddClass (type, type.FullName, classWriter);
		}

		/// <summary>
		/// Registers the writer for a type; a later registration for the same type replaces it.
		/// </summary>
		public void AddClass (Type type, string name, ClassWriter classWriter)
		{
			classes [type] = (name, classWriter);
		}

		/// <summary>
		/// Writes 0 for null, the object's number for one already written, or -1, the class
		/// name and the object's fields.
		/// </summary>
		public void WriteClass (object obj)
		{
			if (obj == null)
			{
				Write (0);
				return;
			}
			int number;
			if (written.TryGetValue (obj, out number))
			{
				Write (number);
				return;
			}
			(string Name, ClassWriter Writer) entry;
			if (!classes.TryGetValue (obj.GetType (), out entry))
				throw new InvalidOperationException ("No writer is registered for " + obj.GetType ().FullName + ".");

			written.Add (obj, written.Count + 1);
			Write (-1);
			Write (entry.Name);
			entry.Writer (this, obj);
		}

		public void WriteCollection <T> (ICollection <T> collection)
		{
			Write (collection.Count);
			foreach (T item in collection)
				WriteClass (item);
		}
	}
}
