/*
 * Plain data types of an audio document. A Document holds its display settings, a project view and
 * its audio views. Each AudioView is a DrawingView with an environment and page settings, and its
 * AudioEnvironment points back to the view, so the graph has cycles for the archive to resolve.
 */
using System.Collections.Generic;
using System.Drawing.Printing;
using Renvizo.Drawing;
using Renvizo.Project;

namespace Renvizo.Audio
{
	public class Document
	{
		public string Name { get; set; } = "";
		public DrawingUnits DisplayUnits { get; set; }
		public int DisplayPrecision { get; set; }
		public ProjectView ProjectView { get; set; }
		public List <AudioView> AudioViews { get; } = new List <AudioView> ();
	}

	public class AudioView : DrawingView
	{
		public Renvizo.Project.Environment Environment { get; set; }
		public AudioEnvironment Audio { get; set; }
		public PageSettings PageSettings { get; set; }
	}

	public class AudioEnvironment
	{
		public AudioView View { get; set; }
		public Renvizo.Project.Environment Environment { get; set; }
	}

	/// <summary>
	/// The drawing of one product instance, holding its labels.
	/// </summary>
	public class ProductInstanceDrawObjectCollection : DrawObjectCollection
	{
		public ProductInstance ProductInstance { get; set; }
	}
}
