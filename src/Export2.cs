/*
 * Extends the first format by registering Export's writers and then adding writers under the named
 * classes Renvizo.Audio.AudioView2 and Renvizo.Audio.ProductInstanceDrawObjectCollection2. The
 * AudioView2 layout is written through an overload that takes the drawing-view writer as a
 * delegate, so Export3 and Export4 can reuse it with their own version of that section.
 */
using System;
using Renvizo.Drawing;

namespace Renvizo.Audio.Serialization
{
	public class Export2 : Renvizo.Drawing.Serialization.Export2
	{
		private Export export1;

		public Export2()
		{
			export1 = new Export();
		}

		public override void AddClasses (Renvizo.Serialization.ArchiveWriter writer)
		{
			export1.AddClasses (writer);

			writer.AddClass (typeof (AudioView), "Renvizo.Audio.AudioView2", new Renvizo.Serialization.ArchiveWriter.ClassWriter (WriteAudioView2));
			writer.AddClass (typeof (ProductInstanceDrawObjectCollection), "Renvizo.Audio.ProductInstanceDrawObjectCollection2", new Renvizo.Serialization.ArchiveWriter.ClassWriter (WriteProductInstanceDrawObjectCollection2));
		}

		internal void WriteAudioView2 (Renvizo.Serialization.ArchiveWriter writer, object obj)
		{
			WriteAudioView2 (writer, obj, new Renvizo.Serialization.ArchiveWriter.ClassWriter (base.WriteDrawingView));
		}

		/// <summary>
		/// Writes Environment and Audio, then hands the drawing-view section to drawingViewWriter.
		/// Export4, for example, passes WriteDrawingView4 here by way of Export3.
		/// </summary>
		internal void WriteAudioView2 (Renvizo.Serialization.ArchiveWriter writer, object obj, Renvizo.Serialization.ArchiveWriter.ClassWriter drawingViewWriter)
		{
			AudioView view = obj as AudioView;

			writer.WriteClass (view.Environment);
			writer.WriteClass (view.Audio);
			
			// Note: can't call WriteDrawingView because we are now writing a derived class.
			drawingViewWriter (writer, obj);
		}

		protected void WriteProductInstanceDrawObjectCollection2 (Renvizo.Serialization.ArchiveWriter writer, object obj)
		{
			WriteDrawObjects (writer, obj);
			ProductInstanceDrawObjectCollection pi = obj as ProductInstanceDrawObjectCollection;

			writer.WriteClass (pi.ProductInstance);
		}
    }
}
