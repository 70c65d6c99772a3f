/*
 * Reads the third-format Document2 and AudioView3 records written by Export3. Each reader consumes
 * the fields its version adds, then hands the rest of the record to a new Import or Import2
 * instance. This way the older layouts are parsed by the same code that reads the older formats.
 */
using System;
using System.Drawing.Printing;
using Renvizo.Drawing;

namespace Renvizo.Audio.Serialization
{
	public class Import3 : Renvizo.Drawing.Serialization.Import3
	{
		public override void AddClasses (Renvizo.Serialization.ArchiveReader reader)
		{
			if (reader == null)
				throw new ArgumentNullException ("reader");

			base.AddClasses (reader);
			
			reader.AddClass (typeof (Document), "Renvizo.Audio.Document2", new Renvizo.Serialization.ArchiveReader.ClassReader (ReadDocument2));
			reader.AddClass (typeof (AudioView), "Renvizo.Audio.AudioView3", new Renvizo.Serialization.ArchiveReader.ClassReader (ReadAudioView3));
		}

		protected void ReadDocument2 (Renvizo.Serialization.ArchiveReader reader, object obj)
		{
			(obj as Document).Name = reader.ReadString();
			(obj as Document).DisplayUnits = (DrawingUnits) reader.ReadInt32();
			(obj as Document).DisplayPrecision = reader.ReadInt32();

			// The remaining body is the first-format document: the project view, the audio views,
			// and the attribute refresh done in Import.ReadDocument.
			Import import1 = new Import ();
			import1.ReadDocument (reader, obj);
		}

		protected void ReadAudioView3 (Renvizo.Serialization.ArchiveReader reader, object obj)
		{
			ReadAudioView3 (reader, obj, new Renvizo.Serialization.ArchiveReader.ClassReader (base.ReadDrawingView));
		}

		internal void ReadAudioView3 (Renvizo.Serialization.ArchiveReader reader, object obj, Renvizo.Serialization.ArchiveReader.ClassReader drawingViewReader)
		{
			AudioView audio = (obj as AudioView);

			// A false flag means no page settings were written, and PageSettings is then left as
			// it was.
			if (reader.ReadBoolean() == true)
			{
				audio.PageSettings = new PageSettings();

				audio.PageSettings.Color = reader.ReadBoolean();
				audio.PageSettings.Landscape = reader.ReadBoolean();

				audio.PageSettings.Margins.Left = reader.ReadInt32();
				audio.PageSettings.Margins.Right = reader.ReadInt32();
				audio.PageSettings.Margins.Top = reader.ReadInt32();
				audio.PageSettings.Margins.Bottom = reader.ReadInt32();

				int rawKind = reader.ReadInt32();
				string name = reader.ReadString();
				int width = reader.ReadInt32();
				int height = reader.ReadInt32();
				PaperSize paperSize = new PaperSize (name, width, height);
				// RawKind is set after construction because the PaperSize constructor here takes
				// only the name, width and height.
				paperSize.RawKind = rawKind;
				audio.PageSettings.PaperSize = paperSize;
			}
		
			Import2 import2 = new Import2();
			import2.ReadAudioView2 (reader, obj, drawingViewReader);
		}
    }
}
