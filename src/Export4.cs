/*
 * Registers the fourth-format AudioView writer on top of Export3's and the base class's
 * registrations. Its layout is that of AudioView3, with the base WriteDrawingView4 writing the
 * drawing-view section.
 */
using Renvizo.Drawing;

namespace Renvizo.Audio.Serialization
{
	public class Export4 : Renvizo.Drawing.Serialization.Export4
	{
		private Export3 export3;

		public Export4()
		{
			export3 = new Export3();
		}

		public override void AddClasses (Renvizo.Serialization.ArchiveWriter writer)
		{
			export3.AddClasses (writer);
			base.AddClasses (writer);

			writer.AddClass (typeof (AudioView), "Renvizo.Audio.AudioView4", new Renvizo.Serialization.ArchiveWriter.ClassWriter (WriteAudioView4));
		}

		protected void WriteAudioView4 (Renvizo.Serialization.ArchiveWriter writer, object obj)
		{
			export3.WriteAudioView3 (writer, obj, new Renvizo.Serialization.ArchiveWriter.ClassWriter (base.WriteDrawingView4));
		}
    }
}
