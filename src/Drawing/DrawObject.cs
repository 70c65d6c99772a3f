using System.Collections.Generic;

namespace Renvizo.Drawing
{
	public class DrawObject
	{
		/// <summary>
		/// The name of the layer the object lies on, null for none.
		/// </summary>
		public string Layer { get; set; }
	}

	/// <summary>
	/// A group of draw objects.
	/// </summary>
	public class DrawObjectCollection : DrawObject, IEnumerable <DrawObject>
	{
		public List <DrawObject> Items { get; } = new List <DrawObject> ();

		public IEnumerator <DrawObject> GetEnumerator ()
		{
			return Items.GetEnumerator ();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator ()
		{
			return GetEnumerator ();
		}
	}

	/// <summary>
	/// A label; it shows its attribute where it has one.
	/// </summary>
	public class TextDrawObject : DrawObject
	{
		public string Text { get; set; } = "";
		public Renvizo.Attribute Attribute { get; set; }
	}
}
