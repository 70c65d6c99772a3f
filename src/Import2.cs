/*
 * Reads the second-format AudioView2 and ProductInstanceDrawObjectCollection2 records written by
 * Export2. AddClasses registers only these two named readers and does not call the base class's
 * registration. The AudioView2 reader takes the drawing-view reader as a delegate, so Import3 and
 * Import4 can reuse this layout with their own drawing-view section.
 */
using System;
using Renvizo.Project;

namespace Renvizo.Audio.Serialization
{
	public class Import2 : Renvizo.Drawing.Serialization.Import2
	{
		public override void AddClasses (Renvizo.Serialization.ArchiveReader reader)
		{
			if (reader == null)
				throw new ArgumentNullException ("reader");

			reader.AddClass (typeof (AudioView), "Renvizo.Audio.AudioView2", new Renvizo.Serialization.ArchiveReader.ClassReader (ReadAudioView2));
			reader.AddClass (typeof (ProductInstanceDrawObjectCollection), "Renvizo.Audio.ProductInstanceDrawObjectCollection2", new Renvizo.Serialization.ArchiveReader.ClassReader (ReadPiDoc2));
		}

		internal void ReadAudioView2 (Renvizo.Serialization.ArchiveReader reader, object obj)
		{
			// The default path uses this version's base ReadDrawingView.
			ReadAudioView2 (reader, obj, new Renvizo.Serialization.ArchiveReader.ClassReader (base.ReadDrawingView));
		}

		internal void ReadAudioView2 (Renvizo.Serialization.ArchiveReader reader, object obj, Renvizo.Serialization.ArchiveReader.ClassReader drawingViewReader)
		{
			(obj as AudioView).Environment = reader.ReadClass() as Renvizo.Project.Environment;
			(obj as AudioView).Audio = reader.ReadClass() as AudioEnvironment;

			// Note: can't call base.ReadDrawingView here because we are reading a derived class.
			drawingViewReader (reader, obj);
		}

		protected void ReadPiDoc2 (Renvizo.Serialization.ArchiveReader reader, object obj)
		{
			ProductInstanceDrawObjectCollection doc = obj as ProductInstanceDrawObjectCollection;
			// This is the same layout as the first format: draw objects first, then the product
			// instance.
			base.ReadDrawObjects (reader, doc);
			doc.ProductInstance = reader.ReadClass() as Renvizo.Project.ProductInstance;
		}
    }
}
