/*
 * Adds no readers of its own; after the null check, registration is left entirely to the base
 * class's AddClasses.
 */
using System;
using Renvizo.Drawing;
using Renvizo.Serialization;

namespace Renvizo.Audio.Serialization
{
	public class Import5 : Renvizo.Drawing.Serialization.Import5
	{
		public override void AddClasses (ArchiveReader reader)
		{
			if (reader == null)
				throw new ArgumentNullException ("reader");
			
			base.AddClasses (reader);
		}
	}
}
