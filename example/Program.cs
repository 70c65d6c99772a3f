/*
 * Builds a small audio document, saves it to the file named by the first argument and reads it
 * back. The reading side offers a current project whose matching attribute has a different value.
 * The writer registers its class writers before writing the root document. On reading, every
 * import version is registered first, and the current project is put where readers can reach it
 * through the reader's GetService. The program then prints the document's settings, and for each
 * view its page, layers and labels.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing.Printing;
using System.IO;
using Renvizo.Audio;
using Renvizo.Audio.Serialization;
using Renvizo.Drawing;
using Renvizo.Project;
using Renvizo.Serialization;

namespace Renvizo.Example
{
	/// <summary>
	/// Saves a small document to the file given, reads it back against a current project whose
	/// attribute has another value, and prints what it read.
	/// </summary>
	public static class Program
	{
		public static void Main (string [] args)
		{
			// This one attribute object is shared by the speaker and by both labels, so the
			// archive stores it once and refers back to it by number.
			Renvizo.Attribute gain = new Renvizo.Attribute { Guid = Guid.NewGuid (), Name = "Gain", Value = "3 dB" };
			ProductInstance speaker = new ProductInstance { Guid = Guid.NewGuid () };
			speaker.Attributes.Add (gain);
			Document document = new Document { Name = "Hall", DisplayUnits = DrawingUnits.Millimeters, DisplayPrecision = 1, ProjectView = new ProjectView () };
			document.ProjectView.ProductInstances.Add (speaker);

			Renvizo.Project.Environment stage = new Renvizo.Project.Environment { Name = "Stage" };
			// Both views share one environment object. Each view's AudioEnvironment points back to
			// that view, which makes a cycle that ArchiveWriter's numbering resolves.
			foreach (string name in new [] { "Plan", "Section" })
			{
				AudioView view = new AudioView { Environment = stage };
				view.Audio = new AudioEnvironment { View = view, Environment = stage };
				ProductInstanceDrawObjectCollection product = new ProductInstanceDrawObjectCollection { ProductInstance = speaker };
				product.Items.Add (new TextDrawObject { Layer = "Labels", Text = name + " gain", Attribute = gain });
				view.DrawObjects.Items.Add (product);
				document.AudioViews.Add (view);
			}
			PageSettings page = new PageSettings { Color = true, Landscape = true, Margins = new Margins (50, 50, 60, 60) };
			// PaperSize width and height are in hundredths of an inch, so 827 by 1169 is A4.
			page.PaperSize = new PaperSize ("A4", 827, 1169) { RawKind = (int) PaperKind.A4 };
			// Only the first view gets page settings, so the second prints "Page: none".
			document.AudioViews [0].PageSettings = page;
			document.AudioViews [0].Layers.Add ("Walls");

			// args[0] must be given. The using block closes the file before it is opened again for
			// reading.
			using (ArchiveWriter writer = new ArchiveWriter (File.Create (args [0])))
			{
				// AddClasses must run before WriteClass. Any type in the graph without a
				// registered writer makes WriteClass throw InvalidOperationException.
				new Export5 ().AddClasses (writer);
				writer.WriteClass (document);
			}

			// The current project: the same product instance, its gain changed since.
			ProjectView current = new ProjectView ();
			ProductInstance currentSpeaker = new ProductInstance { Guid = speaker.Guid };
			currentSpeaker.Attributes.Add (new Renvizo.Attribute { Guid = gain.Guid, Name = "Gain", Value = "6 dB" });
			current.ProductInstances.Add (currentSpeaker);
			ServiceContainer services = new ServiceContainer ();
			// Readers reach this project by calling GetService on the ArchiveReader, which
			// forwards to this container.
			services.AddService (typeof (IProjectService), current);

			Document read;
			using (ArchiveReader reader = new ArchiveReader (File.OpenRead (args [0]), services))
			{
				// Readers are keyed by class name, and a later registration replaces an earlier
				// one. Registering every version gives each class name the archive may hold a
				// reader; an unknown name throws InvalidDataException.
				new Import ().AddClasses (reader);
				new Import2 ().AddClasses (reader);
				new Import3 ().AddClasses (reader);
				new Import4 ().AddClasses (reader);
				new Import5 ().AddClasses (reader);
				read = reader.ReadClass () as Document;
			}

			Console.WriteLine ("Document {0}: units {1}, precision {2}", read.Name, read.DisplayUnits, read.DisplayPrecision);
			foreach (AudioView view in read.AudioViews)
			{
				Console.WriteLine ("View in {0}", view.Environment.Name);
				PageSettings settings = view.PageSettings;
				if (settings == null)
					Console.WriteLine ("  Page: none");
				else
					Console.WriteLine ("  Page: {0} {1}x{2}, landscape {3}, colour {4}, margins {5} {6} {7} {8}", settings.PaperSize.PaperName, settings.PaperSize.Width, settings.PaperSize.Height,
						settings.Landscape, settings.Color, settings.Margins.Left, settings.Margins.Right, settings.Margins.Top, settings.Margins.Bottom);
				Console.WriteLine ("  Layers: {0}", string.Join (", ", view.Layers));
				// The foreach loops cast each item. Every top-level item must be a
				// ProductInstanceDrawObjectCollection and every inner item a TextDrawObject, or an
				// InvalidCastException is thrown.
				foreach (ProductInstanceDrawObjectCollection product in view.DrawObjects)
					foreach (TextDrawObject label in product)
						Console.WriteLine ("  Label \"{0}\": {1} = {2}", label.Text, label.Attribute.Name, label.Attribute.Value);
			}
		}
	}
}
