using System;

namespace Renvizo
{
	/// <summary>
	/// A named value of a product instance; labels show it.
	/// </summary>
	public class Attribute
	{
		public Guid Guid { get; set; }
		public string Name { get; set; } = "";
		public string Value { get; set; } = "";
	}
}
