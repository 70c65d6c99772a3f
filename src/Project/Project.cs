using System;
using System.Collections.Generic;

namespace Renvizo.Project
{
	public class Environment
	{
		public string Name { get; set; } = "";
	}

	public class AttributeCollection : List <Renvizo.Attribute>
	{
	}

	public class ProductInstance
	{
		public Guid Guid { get; set; }
		public AttributeCollection Attributes { get; } = new AttributeCollection ();
	}

	/// <summary>
	/// Answers the current project's attributes, so that a document read from an archive can
	/// relink its labels to them.
	/// </summary>
	public interface IProjectService
	{
		AttributeCollection GetInstanceAttributes (Guid guid);
	}

	public class ProjectView : IProjectService
	{
		public List <ProductInstance> ProductInstances { get; } = new List <ProductInstance> ();

		/// <summary>
		/// The attributes of the product instance with that Guid, or null where there is none.
		/// </summary>
		public AttributeCollection GetInstanceAttributes (Guid guid)
		{
			ProductInstance instance = ProductInstances.Find (p => p.Guid == guid);
			return instance != null ? instance.Attributes : null;
		}
	}
}
