/*
 * Writes drawing and project objects field by field with ArchiveWriter. AddClasses maps each type
 * to one of the private writers. Fields that hold other objects go through WriteClass or
 * WriteCollection, so an object reached twice is stored once and later only by number. Export2,
 * Export3 and Export5 add nothing to their base. Export4 adds a view writer that appends the layer
 * names after the draw objects.
 */
using Renvizo.Project;

namespace Renvizo.Drawing.Serialization
{
	/// <summary>
	/// Drawing and project writers for the first archive version. Each writer's field order must
	/// match the matching reader in Import exactly.
	/// </summary>
	public class Export
	{
		/// <summary>
		/// Registration is keyed by exact type, and a later AddClass for the same type replaces the
		/// earlier one. Another AddClasses called after this one therefore wins wherever both
		/// register a type.
		/// </summary>
		public virtual void AddClasses (Renvizo.Serialization.ArchiveWriter writer)
		{
			// ArchiveWriter looks up obj.GetType() exactly, so a subclass such as
			// ProductInstanceDrawObjectCollection needs its own registration.
			writer.AddClass (typeof (DrawObjectCollection), new Renvizo.Serialization.ArchiveWriter.ClassWriter (WriteDrawObjects));
			writer.AddClass (typeof (TextDrawObject), new Renvizo.Serialization.ArchiveWriter.ClassWriter (WriteTextDrawObject));
			writer.AddClass (typeof (Renvizo.Attribute), new Renvizo.Serialization.ArchiveWriter.ClassWriter (WriteAttribute));
			writer.AddClass (typeof (Renvizo.Project.Environment), new Renvizo.Serialization.ArchiveWriter.ClassWriter (WriteEnvironment));
			writer.AddClass (typeof (ProductInstance), new Renvizo.Serialization.ArchiveWriter.ClassWriter (WriteProductInstance));
			writer.AddClass (typeof (ProjectView), new Renvizo.Serialization.ArchiveWriter.ClassWriter (WriteProjectView));
		}

		protected void WriteDrawingView (Renvizo.Serialization.ArchiveWriter writer, object obj)
		{
			// The collection goes straight to WriteDrawObjects rather than through WriteClass. It
			// therefore gets no number or class name; only its items do.
			WriteDrawObjects (writer, (obj as DrawingView).DrawObjects);
		}

		protected void WriteDrawObjects (Renvizo.Serialization.ArchiveWriter writer, object obj)
		{
			writer.WriteCollection <DrawObject> ((obj as DrawObjectCollection).Items);
		}

		private void WriteTextDrawObject (Renvizo.Serialization.ArchiveWriter writer, object obj)
		{
			TextDrawObject text = obj as TextDrawObject;

			// A leading bool says whether the object lies on a layer.
			writer.Write (text.Layer != null);
			if (text.Layer != null)
				writer.Write (text.Layer);
			writer.Write (text.Text);
			// Through WriteClass, a shared attribute is written once and a null attribute is
			// written as 0.
			writer.WriteClass (text.Attribute);
		}

		private void WriteAttribute (Renvizo.Serialization.ArchiveWriter writer, object obj)
		{
			Renvizo.Attribute attribute = obj as Renvizo.Attribute;

			// Write(byte[]) puts the 16 bytes in raw, with no length prefix, which is why
			// ReadAttribute reads exactly 16.
			writer.Write (attribute.Guid.ToByteArray ());
			writer.Write (attribute.Name);
			writer.Write (attribute.Value);
		}

		private void WriteEnvironment (Renvizo.Serialization.ArchiveWriter writer, object obj)
		{
			writer.Write ((obj as Renvizo.Project.Environment).Name);
		}

		private void WriteProductInstance (Renvizo.Serialization.ArchiveWriter writer, object obj)
		{
			ProductInstance instance = obj as ProductInstance;

			writer.Write (instance.Guid.ToByteArray ());
			// Each attribute is numbered here. A label later referring to the same attribute then
			// writes only its number.
			writer.WriteCollection <Renvizo.Attribute> (instance.Attributes);
		}

		private void WriteProjectView (Renvizo.Serialization.ArchiveWriter writer, object obj)
		{
			writer.WriteCollection <ProductInstance> ((obj as ProjectView).ProductInstances);
		}
	}

	public class Export2 : Export
	{
	}

	public class Export3 : Export2
	{
	}

	/// <summary>
	/// Fourth archive version: a drawing view also stores its layers.
	/// </summary>
	public class Export4 : Export3
	{
		protected void WriteDrawingView4 (Renvizo.Serialization.ArchiveWriter writer, object obj)
		{
			WriteDrawingView (writer, obj);

			DrawingView view = obj as DrawingView;
			// An Int32 count is followed by the names, in the order that Import4.ReadDrawingView4
			// reads them.
			writer.Write (view.Layers.Count);
			foreach (string layer in view.Layers)
				writer.Write (layer);
		}
	}

	public class Export5 : Export4
	{
	}
}
