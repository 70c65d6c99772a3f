/*
 * Writes the third format: a Document2 record that puts the name and display settings in front of
 * the first-format document body, and an AudioView3 record that puts optional page settings in
 * front of the AudioView2 layout. AddClasses registers Export2's writers first, then the base
 * class's, then these two.
 */
using Renvizo.Drawing;

namespace Renvizo.Audio.Serialization
{
	public class Export3 : Renvizo.Drawing.Serialization.Export3
	{
		private Export export1;
		private Export2 export2;

		public Export3()
		{
			export1 = new Export();
			export2 = new Export2();
		}

		public override void AddClasses (Renvizo.Serialization.ArchiveWriter writer)
		{
			export2.AddClasses (writer);
			base.AddClasses (writer);

			writer.AddClass (typeof (Document), "Renvizo.Audio.Document2", new Renvizo.Serialization.ArchiveWriter.ClassWriter (WriteDocument2));
			writer.AddClass (typeof (AudioView), "Renvizo.Audio.AudioView3", new Renvizo.Serialization.ArchiveWriter.ClassWriter (WriteAudioView3));
		}

		protected void WriteDocument2 (Renvizo.Serialization.ArchiveWriter writer, object obj)
		{
			Document doc = obj as Document;
			writer.Write (doc.Name);
			// Units are written as their integer value, and ReadDocument2 casts the int back to
			// DrawingUnits.
			writer.Write ((int) doc.DisplayUnits);
			writer.Write (doc.DisplayPrecision);
			export1.WriteDocument (writer, obj);
		}

		protected void WriteAudioView3 (Renvizo.Serialization.ArchiveWriter writer, object obj)
		{
			WriteAudioView3 (writer, obj, new Renvizo.Serialization.ArchiveWriter.ClassWriter (base.WriteDrawingView));
		}

		internal void WriteAudioView3 (Renvizo.Serialization.ArchiveWriter writer, object obj, Renvizo.Serialization.ArchiveWriter.ClassWriter drawingViewWriter)
		{
			AudioView view = obj as AudioView;

			// A boolean flag records whether page settings exist. When it is true, it is followed
			// by colour, orientation, the margins as Left, Right, Top, Bottom, and the paper kind,
			// name, width and height, which is the order ReadAudioView3 expects.
			if (view.PageSettings != null)
			{
				writer.Write (true);
				
				writer.Write (view.PageSettings.Color);
				writer.Write (view.PageSettings.Landscape);

				writer.Write (view.PageSettings.Margins.Left);
				writer.Write (view.PageSettings.Margins.Right);
				writer.Write (view.PageSettings.Margins.Top);
				writer.Write (view.PageSettings.Margins.Bottom);

				writer.Write (view.PageSettings.PaperSize.RawKind);
				writer.Write (view.PageSettings.PaperSize.PaperName);
				writer.Write (view.PageSettings.PaperSize.Width);
				writer.Write (view.PageSettings.PaperSize.Height);
			}
			else
				writer.Write (false);

			export2.WriteAudioView2 (writer, obj, drawingViewWriter);
		}
    }
}
