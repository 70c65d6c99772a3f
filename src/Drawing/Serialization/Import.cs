/*
 * Mirrors Export: each reader fills an object that ArchiveReader has already created and recorded.
 * It reads fields in exactly the order the matching writer wrote them, and any read out of step
 * shifts every later value. Nested objects come back through ReadClass or ReadCollection, so
 * numbered back-references resolve to the objects read earlier. Import2, Import3 and Import5 add
 * nothing to their base. Import4 adds a view reader for the layer list.
 */
using System;
using Renvizo.Project;

namespace Renvizo.Drawing.Serialization
{
	/// <summary>
	/// Drawing and project readers for the first archive version. Field order must mirror Export
	/// exactly.
	/// </summary>
	public class Import
	{
		/// <summary>
		/// ArchiveReader keys readers by type.FullName. Registering another reader under the same
		/// name replaces this one.
		/// </summary>
		public virtual void AddClasses (Renvizo.Serialization.ArchiveReader reader)
		{
			reader.AddClass (typeof (DrawObjectCollection), new Renvizo.Serialization.ArchiveReader.ClassReader (ReadDrawObjects));
			reader.AddClass (typeof (TextDrawObject), new Renvizo.Serialization.ArchiveReader.ClassReader (ReadTextDrawObject));
			reader.AddClass (typeof (Renvizo.Attribute), new Renvizo.Serialization.ArchiveReader.ClassReader (ReadAttribute));
			reader.AddClass (typeof (Renvizo.Project.Environment), new Renvizo.Serialization.ArchiveReader.ClassReader (ReadEnvironment));
			reader.AddClass (typeof (ProductInstance), new Renvizo.Serialization.ArchiveReader.ClassReader (ReadProductInstance));
			reader.AddClass (typeof (ProjectView), new Renvizo.Serialization.ArchiveReader.ClassReader (ReadProjectView));
		}

		protected void ReadDrawingView (Renvizo.Serialization.ArchiveReader reader, object obj)
		{
			// This fills the view's get-only DrawObjects in place, matching WriteDrawingView,
			// which writes no class header for the collection.
			ReadDrawObjects (reader, (obj as DrawingView).DrawObjects);
		}

		protected void ReadDrawObjects (Renvizo.Serialization.ArchiveReader reader, object obj)
		{
			// Items are appended to any already present. A count of zero leaves the list
			// unchanged.
			reader.ReadCollection <DrawObject> ((obj as DrawObjectCollection).Items);
		}

		private void ReadTextDrawObject (Renvizo.Serialization.ArchiveReader reader, object obj)
		{
			TextDrawObject text = obj as TextDrawObject;

			// When the flag is false, Layer keeps its null default.
			if (reader.ReadBoolean ())
				text.Layer = reader.ReadString ();
			text.Text = reader.ReadString ();
			// `as` gives null both for a written 0 and for an object of another type.
			text.Attribute = reader.ReadClass () as Renvizo.Attribute;
		}

		private void ReadAttribute (Renvizo.Serialization.ArchiveReader reader, object obj)
		{
			Renvizo.Attribute attribute = obj as Renvizo.Attribute;

			// Near the end of the stream ReadBytes can return fewer than 16 bytes, and the Guid
			// constructor then throws.
			attribute.Guid = new Guid (reader.ReadBytes (16));
			attribute.Name = reader.ReadString ();
			attribute.Value = reader.ReadString ();
		}

		private void ReadEnvironment (Renvizo.Serialization.ArchiveReader reader, object obj)
		{
			(obj as Renvizo.Project.Environment).Name = reader.ReadString ();
		}

		private void ReadProductInstance (Renvizo.Serialization.ArchiveReader reader, object obj)
		{
			ProductInstance instance = obj as ProductInstance;

			instance.Guid = new Guid (reader.ReadBytes (16));
			// The attributes are appended to the instance's existing collection.
			reader.ReadCollection <Renvizo.Attribute> (instance.Attributes);
		}

		private void ReadProjectView (Renvizo.Serialization.ArchiveReader reader, object obj)
		{
			reader.ReadCollection <ProductInstance> ((obj as ProjectView).ProductInstances);
		}
	}

	public class Import2 : Import
	{
	}

	public class Import3 : Import2
	{
	}

	/// <summary>
	/// Fourth archive version: a drawing view also stores its layers.
	/// </summary>
	public class Import4 : Import3
	{
		protected void ReadDrawingView4 (Renvizo.Serialization.ArchiveReader reader, object obj)
		{
			ReadDrawingView (reader, obj);

			DrawingView view = obj as DrawingView;
			int count = reader.ReadInt32 ();
			// Names are appended after any layers the view already has. A count of zero or less
			// reads nothing.
			for (int i = 0; i < count; i++)
				view.Layers.Add (reader.ReadString ());
		}
	}

	public class Import5 : Import4
	{
	}
}
