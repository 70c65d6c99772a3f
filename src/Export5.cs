/*
 * Adds no writers of its own: it registers the Export4 chain and then the base class's writers.
 */
using Renvizo.Drawing;

namespace Renvizo.Audio.Serialization
{
	public class Export5 : Renvizo.Drawing.Serialization.Export5
	{
		private Export4 export4 = new Export4();

		public Export5()
		{
		}

		public override void AddClasses (Renvizo.Serialization.ArchiveWriter writer)
		{
			export4.AddClasses (writer);
			base.AddClasses (writer);
		}
    }
}
