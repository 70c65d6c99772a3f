/*
 * Registers writer delegates for the audio document types with an ArchiveWriter, and writes each
 * object as a fixed sequence of nested records. Each writer casts the object to its registered
 * type and writes its members in an order that the matching reader in Import must consume in
 * exactly the same way. Export3 reuses WriteDocument for later formats.
 */
using System;
using Renvizo.Drawing;

namespace Renvizo.Audio.Serialization
{
	public class Export : Renvizo.Drawing.Serialization.Export
	{
		public Export()
		{
		}

		public override void AddClasses (Renvizo.Serialization.ArchiveWriter writer)
		{
			writer.AddClass (typeof (Document), new Renvizo.Serialization.ArchiveWriter.ClassWriter (WriteDocument));
			writer.AddClass (typeof (AudioView), new Renvizo.Serialization.ArchiveWriter.ClassWriter (WriteAudioView));
			writer.AddClass (typeof (AudioEnvironment), new Renvizo.Serialization.ArchiveWriter.ClassWriter (WriteAudioEnvironment));
			writer.AddClass (typeof (ProductInstanceDrawObjectCollection), new Renvizo.Serialization.ArchiveWriter.ClassWriter (WriteProductInstanceDrawObjectCollection));
		}

		private void WriteAudioEnvironment(Renvizo.Serialization.ArchiveWriter writer, object obj)
		{
			AudioEnvironment audio = obj as AudioEnvironment;

			// View is written before Environment, and ReadAudioEnvironment assigns them in this
			// same order.
			writer.WriteClass (audio.View);
			writer.WriteClass (audio.Environment);
		}

		internal void WriteDocument (Renvizo.Serialization.ArchiveWriter writer, object obj)
		{
			Document document = obj as Document;
			
			writer.WriteClass (document.ProjectView);
			writer.WriteCollection <AudioView> (document.AudioViews);
		}

		private void WriteAudioView (Renvizo.Serialization.ArchiveWriter writer, object obj)
		{
			AudioView view = obj as AudioView;

			writer.WriteClass (view.Environment);
			writer.WriteClass (view.Audio);
			
			// The base drawing-view fields come after Environment and Audio, which matches
			// ReadAudioView.
			WriteDrawingView (writer, obj);
		}

		private void WriteProductInstanceDrawObjectCollection (Renvizo.Serialization.ArchiveWriter writer, object obj)
		{
			// Draw objects are written before ProductInstance, and ReadPidoc reads them in this
			// order.
			WriteDrawObjects (writer, obj);
			ProductInstanceDrawObjectCollection pi = obj as ProductInstanceDrawObjectCollection;

			writer.WriteClass (pi.ProductInstance);
		}
    }
}
