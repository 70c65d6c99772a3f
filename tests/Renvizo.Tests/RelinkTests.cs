/*
 * Checks how labels read from an archive link to the current project's attributes. The current
 * project is offered as IProjectService while reading. A label whose product instance and
 * attribute Guids both occur in the current project is expected to return linked to that project's
 * attribute object. A label whose attribute or product instance is absent keeps the attribute
 * stored in the archive.
 */
using System;
using System.ComponentModel.Design;
using Renvizo.Audio;
using Renvizo.Audio.Serialization;
using Renvizo.Drawing;
using Renvizo.Project;
using Xunit;

namespace Renvizo.Tests
{
	public class RelinkTests
	{
		// Saves the document with Export5 and reads it with the current project as the service.
		private static Document ReadWithProject (Document document, ProjectView current)
		{
			// The container answers for the IProjectService type, and the reader's GetService
			// forwards to it.
			ServiceContainer services = new ServiceContainer ();
			services.AddService (typeof (IProjectService), current);
			return ArchiveTests.RoundTrip (document, w => new Export5 ().AddClasses (w), ArchiveTests.AddReaders5, services);
		}

		[Fact]
		public void LabelsRelinkToTheCurrentProject ()
		{
			Document document = ArchiveTests.NewDocument ();
			ProjectView current = new ProjectView ();
			// These are new objects that reuse the stored Guids, with a different Value, so the
			// test can tell current from stored.
			ProductInstance instance = new ProductInstance { Guid = document.ProjectView.ProductInstances [0].Guid };
			Renvizo.Attribute attribute = new Renvizo.Attribute { Guid = ArchiveTests.Label (document.AudioViews [0]).Attribute.Guid, Value = "6 dB" };
			instance.Attributes.Add (attribute);
			current.ProductInstances.Add (instance);

			Document read = ReadWithProject (document, current);

			// Same requires the current project's object itself, not a copy with equal values, for
			// the labels in both views.
			Assert.Same (attribute, ArchiveTests.Label (read.AudioViews [0]).Attribute);
			Assert.Same (attribute, ArchiveTests.Label (read.AudioViews [1]).Attribute);
		}

		[Fact]
		public void LabelsWithNoMatchKeepTheirAttributes ()
		{
			Document document = ArchiveTests.NewDocument ();
			ProjectView current = new ProjectView ();
			ProductInstance instance = new ProductInstance { Guid = document.ProjectView.ProductInstances [0].Guid };
			instance.Attributes.Add (new Renvizo.Attribute { Guid = ArchiveTests.Label (document.AudioViews [0]).Attribute.Guid, Value = "6 dB" });
			current.ProductInstances.Add (instance);
			// A second label whose attribute the current project lacks, and a product drawing
			// whose instance it lacks.
			Renvizo.Attribute stored = new Renvizo.Attribute { Guid = Guid.NewGuid (), Value = "Mono" };
			((ProductInstanceDrawObjectCollection) document.AudioViews [0].DrawObjects.Items [0]).Items.Add (new TextDrawObject { Attribute = stored });
			((ProductInstanceDrawObjectCollection) document.AudioViews [1].DrawObjects.Items [0]).ProductInstance = new ProductInstance { Guid = Guid.NewGuid () };

			// The stored document now has a second label in view 0 with an unknown attribute, and
			// view 1's product drawing points to an unknown instance.
			Document read = ReadWithProject (document, current);

			ProductInstanceDrawObjectCollection product = (ProductInstanceDrawObjectCollection) read.AudioViews [0].DrawObjects.Items [0];
			// The first label's instance and attribute Guids both match, so it shows the current
			// "6 dB".
			Assert.Equal ("6 dB", ((TextDrawObject) product.Items [0]).Attribute.Value);
			// The added label's Guid matches nothing current, so it keeps its stored Guid and
			// "Mono".
			Assert.Equal ((stored.Guid, "Mono"), (((TextDrawObject) product.Items [1]).Attribute.Guid, ((TextDrawObject) product.Items [1]).Attribute.Value));
			// View 1's drawing names an instance the current project lacks, so its label keeps "3
			// dB" even though the attribute Guid itself matches.
			Assert.Equal ("3 dB", ArchiveTests.Label (read.AudioViews [1]).Attribute.Value);
		}
	}
}
