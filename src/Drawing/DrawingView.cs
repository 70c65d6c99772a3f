using System.Collections.Generic;

namespace Renvizo.Drawing
{
	public enum DrawingUnits
	{
		Millimeters,
		Inches
	}

	public class DrawingView
	{
		public DrawObjectCollection DrawObjects { get; } = new DrawObjectCollection ();
		public List <string> Layers { get; } = new List <string> ();

		/// <summary>
		/// Adds to Layers each layer that the draw objects name and the view lacks (when
		/// addMissing), descending into groups (when recursive).
		/// </summary>
		public void ConvertLayers (DrawObjectCollection drawObjects, bool recursive, bool addMissing)
		{
			foreach (DrawObject drawObject in drawObjects)
			{
				if (addMissing && drawObject.Layer != null && !Layers.Contains (drawObject.Layer))
					Layers.Add (drawObject.Layer);

				DrawObjectCollection group = drawObject as DrawObjectCollection;
				if (recursive && group != null)
					ConvertLayers (group, recursive, addMissing);
			}
		}
	}
}
