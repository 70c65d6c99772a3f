/*
 * Checks that documents survive a write and read with the class writers and readers of each
 * archive version. NewDocument builds a graph with shared and circular references. RoundTrip
 * writes it, checks that the archive holds the expected class names, and reads it back. The
 * assertion helpers then check both object identity and values. Further tests expect a missing
 * writer or reader to throw.
 */
using System;
using System.Drawing.Printing;
using System.IO;
using System.Text;
using Renvizo.Audio;
using Renvizo.Audio.Serialization;
using Renvizo.Drawing;
using Renvizo.Project;
using Renvizo.Serialization;
using Xunit;

namespace Renvizo.Tests
{
	public class ArchiveTests
	{
		// A project with one attribute, and two views sharing one environment; the first view has
		// page settings, and each holds a product drawing with a label on the layer "Labels".
		internal static Document NewDocument ()
		{
			// The same attribute object sits in the instance and in both labels, so a correct read
			// must return one shared object.
			Renvizo.Attribute attribute = new Renvizo.Attribute { Guid = Guid.NewGuid (), Name = "Gain", Value = "3 dB" };
			ProductInstance instance = new ProductInstance { Guid = Guid.NewGuid () };
			instance.Attributes.Add (attribute);
			Document document = new Document { Name = "Hall", DisplayUnits = DrawingUnits.Inches, DisplayPrecision = 2, ProjectView = new ProjectView () };
			document.ProjectView.ProductInstances.Add (instance);

			Renvizo.Project.Environment environment = new Renvizo.Project.Environment { Name = "Stage" };
			// Both views share one environment, and each AudioEnvironment points back to its own
			// view.
			for (int i = 0; i < 2; i++)
			{
				AudioView view = new AudioView { Environment = environment };
				view.Audio = new AudioEnvironment { View = view, Environment = environment };
				// Each view starts with "Walls", while its label lies on "Labels".
				view.Layers.Add ("Walls");
				ProductInstanceDrawObjectCollection product = new ProductInstanceDrawObjectCollection { ProductInstance = instance };
				product.Items.Add (new TextDrawObject { Layer = "Labels", Text = "Gain", Attribute = attribute });
				view.DrawObjects.Items.Add (product);
				document.AudioViews.Add (view);
			}
			PageSettings page = new PageSettings { Color = true, Landscape = true, Margins = new Margins (10, 20, 30, 40) };
			// RawKind 9 is the value of PaperKind.A4. The margins are left, right, top and bottom,
			// as AssertDocument3 checks.
			page.PaperSize = new PaperSize ("A4", 827, 1169) { RawKind = 9 };
			document.AudioViews [0].PageSettings = page;
			return document;
		}

		// Writes the document, checks that the archive names the given classes, and reads it back.
		internal static Document RoundTrip (Document document, Action <ArchiveWriter> addWriters, Action <ArchiveReader> addReaders, IServiceProvider services = null, params string [] classNames)
		{
			// The writer is never disposed, so the stream stays open for reading back.
			MemoryStream stream = new MemoryStream ();
			ArchiveWriter writer = new ArchiveWriter (stream);
			addWriters (writer);
			writer.WriteClass (document);

			// BinaryWriter stores each string as UTF-8 with a length prefix. Class names therefore
			// show up as substrings of the decoded bytes, whatever the other bytes decode to.
			string archive = Encoding.UTF8.GetString (stream.ToArray ());
			foreach (string name in classNames)
				Assert.Contains (name, archive);

			// The reader must start from the first byte the writer wrote.
			stream.Position = 0;
			ArchiveReader reader = new ArchiveReader (stream, services);
			addReaders (reader);
			// IsType fails unless the root object is exactly a Document.
			return Assert.IsType <Document> (reader.ReadClass ());
		}

		internal static TextDrawObject Label (AudioView view)
		{
			// This assumes the first item is a product drawing whose first item is a label.
			// Otherwise the casts throw.
			return (TextDrawObject) ((ProductInstanceDrawObjectCollection) view.DrawObjects.Items [0]).Items [0];
		}

		// The shared and circular references come back as single objects.
		private static void AssertGraph (Document read)
		{
			// Single fails if an instance or attribute written by number had been created twice.
			ProductInstance instance = Assert.Single (read.ProjectView.ProductInstances);
			Renvizo.Attribute attribute = Assert.Single (instance.Attributes);
			Assert.Equal ("3 dB", attribute.Value);
			Assert.Equal (2, read.AudioViews.Count);
			Assert.Equal ("Stage", read.AudioViews [0].Environment.Name);
			foreach (AudioView view in read.AudioViews)
			{
				// Same checks reference identity, which holds only if the writer's numbers
				// resolved to the objects already read.
				Assert.Same (read.AudioViews [0].Environment, view.Environment);
				// This cycle reads back because the reader records the view before reading its
				// fields.
				Assert.Same (view, view.Audio.View);
				Assert.Same (view.Environment, view.Audio.Environment);
				Assert.Same (instance, ((ProductInstanceDrawObjectCollection) view.DrawObjects.Items [0]).ProductInstance);
				Assert.Same (attribute, Label (view).Attribute);
				Assert.Equal ("Labels", Label (view).Layer);
			}
		}

		private static void AssertDocument3 (Document read)
		{
			AssertGraph (read);
			Assert.Equal (("Hall", DrawingUnits.Inches, 2), (read.Name, read.DisplayUnits, read.DisplayPrecision));
			PageSettings page = read.AudioViews [0].PageSettings;
			Assert.Equal ((true, true, 10, 20, 30, 40), (page.Color, page.Landscape, page.Margins.Left, page.Margins.Right, page.Margins.Top, page.Margins.Bottom));
			Assert.Equal (("A4", 827, 1169, 9), (page.PaperSize.PaperName, page.PaperSize.Width, page.PaperSize.Height, page.PaperSize.RawKind));
			// The second view had no page settings, and null comes back as null.
			Assert.Null (read.AudioViews [1].PageSettings);
		}

		[Fact]
		public void Version1 ()
		{
			// Drawing writers are registered before the audio ones. Since AddClass replaces per
			// type, the audio registration wins wherever both cover a type; the readers work the
			// same way by name.
			Document read = RoundTrip (NewDocument (),
				w => { new Renvizo.Drawing.Serialization.Export ().AddClasses (w); new Export ().AddClasses (w); },
				r => { new Renvizo.Drawing.Serialization.Import ().AddClasses (r); new Import ().AddClasses (r); });
			AssertGraph (read);
		}

		[Fact]
		public void Version2 ()
		{
			Document read = RoundTrip (NewDocument (),
				w => { new Renvizo.Drawing.Serialization.Export ().AddClasses (w); new Export2 ().AddClasses (w); },
				r => { new Renvizo.Drawing.Serialization.Import ().AddClasses (r); new Import ().AddClasses (r); new Import2 ().AddClasses (r); },
				null, "Renvizo.Audio.AudioView2", "Renvizo.Audio.ProductInstanceDrawObjectCollection2");
			AssertGraph (read);

			// A label under a class name that no reader knows fails the read instead of being
			// dropped from its product drawing.
			Assert.Throws <InvalidDataException> (() => RoundTrip (NewDocument (),
				w => { new Renvizo.Drawing.Serialization.Export ().AddClasses (w); new Export2 ().AddClasses (w); w.AddClass (typeof (TextDrawObject), "Label", (a, o) => { }); },
				r => { new Renvizo.Drawing.Serialization.Import ().AddClasses (r); new Import ().AddClasses (r); new Import2 ().AddClasses (r); }));
		}

		[Fact]
		public void Version3 ()
		{
			// Only Export3 registers writers, but readers up to Import3 are registered so that
			// every class name in the archive finds one.
			Document read = RoundTrip (NewDocument (),
				w => new Export3 ().AddClasses (w),
				r => { new Import ().AddClasses (r); new Import2 ().AddClasses (r); new Import3 ().AddClasses (r); },
				null, "Renvizo.Audio.Document2", "Renvizo.Audio.AudioView3");
			AssertDocument3 (read);
		}

		[Fact]
		public void Version4ConvertsLayers ()
		{
			Document read = RoundTrip (NewDocument (),
				w => new Export4 ().AddClasses (w),
				r => { new Import ().AddClasses (r); new Import2 ().AddClasses (r); new Import3 ().AddClasses (r); new Import4 ().AddClasses (r); },
				null, "Renvizo.Audio.AudioView4");
			AssertDocument3 (read);
			// The expected list is what ConvertLayers with recursive and addMissing gives for this
			// view. "Walls" is kept, then "Labels" is added from the label inside the product
			// drawing, since it is not yet in the list.
			Assert.Equal (new [] { "Walls", "Labels" }, read.AudioViews [1].Layers);
		}

		/// <summary>
		/// Also used by RelinkTests to read Export5 archives.
		/// </summary>
		internal static void AddReaders5 (ArchiveReader reader)
		{
			new Import ().AddClasses (reader);
			new Import2 ().AddClasses (reader);
			new Import3 ().AddClasses (reader);
			new Import4 ().AddClasses (reader);
			new Import5 ().AddClasses (reader);
		}

		[Fact]
		public void Version5 ()
		{
			// No service provider is passed, so GetService returns null while reading.
			Document read = RoundTrip (NewDocument (), w => new Export5 ().AddClasses (w), AddReaders5);
			AssertDocument3 (read);
			Assert.Equal (new [] { "Walls", "Labels" }, read.AudioViews [0].Layers);
		}

		[Fact]
		public void WritingATypeWithNoWriterFails ()
		{
			ArchiveWriter writer = new ArchiveWriter (new MemoryStream ());
			new Export ().AddClasses (writer);
			// With only the Export from Renvizo.Audio.Serialization registered, some type in the
			// graph has no writer, and WriteClass throws InvalidOperationException.
			Assert.Throws <InvalidOperationException> (() => writer.WriteClass (NewDocument ()));
		}

		[Fact]
		public void ReadingAClassWithNoReaderFails ()
		{
			// Import alone lacks a reader for some class name that Export5 writes, so ReadClass
			// throws InvalidDataException.
			Assert.Throws <InvalidDataException> (() => RoundTrip (NewDocument (), w => new Export5 ().AddClasses (w), r => new Import ().AddClasses (r)));
		}
	}
}
