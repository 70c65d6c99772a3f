/*
 * Registers the fourth-format AudioView reader on top of the base class's readers. It parses the
 * AudioView3 layout, with the base ReadDrawingView4 reading the drawing-view section.
 */
using System;
using Renvizo.Drawing;

namespace Renvizo.Audio.Serialization
{
	public class Import4 : Renvizo.Drawing.Serialization.Import4
	{
		public override void AddClasses (Renvizo.Serialization.ArchiveReader reader)
		{
			if (reader == null)
				throw new ArgumentNullException ("reader");

			base.AddClasses (reader);
			
			reader.AddClass (typeof (AudioView), "Renvizo.Audio.AudioView4", new Renvizo.Serialization.ArchiveReader.ClassReader (ReadAudioView4));
		}

		protected void ReadAudioView4 (Renvizo.Serialization.ArchiveReader reader, object obj)
		{
			Renvizo.Audio.Serialization.Import3 import3 = new Renvizo.Audio.Serialization.Import3 ();
			import3.ReadAudioView3 (reader, obj, new Renvizo.Serialization.ArchiveReader.ClassReader (base.ReadDrawingView4));

			AudioView view = obj as AudioView;
			if (view != null)
			{
				// ConvertLayers runs only after the whole record, including the draw objects, has
				// been read.
				view.ConvertLayers (view.DrawObjects, true, true);
			}
		}
	}
}
