/*
 * Registers reader delegates that rebuild the first-format audio objects in the same member order
 * that Export writes them. After a document's views are read, ReadDocument walks every view's
 * draw-object tree. When a project service is available, it replaces each text object's attribute
 * with the project's current attribute that has the same Guid. Import3 reuses ReadDocument for the
 * Document2 format.
 */
using System;
using Renvizo.Audio;
using Renvizo.Drawing;
using Renvizo.Project;

namespace Renvizo.Audio.Serialization
{
	public class Import : Renvizo.Drawing.Serialization.Import
	{
		public Import()
		{
		}

		public override void AddClasses (Renvizo.Serialization.ArchiveReader reader)
		{
			if (reader == null)
				throw new ArgumentNullException ("reader");
			reader.AddClass (typeof (Document), new Renvizo.Serialization.ArchiveReader.ClassReader (this.ReadDocument));
			reader.AddClass (typeof (AudioEnvironment), new Renvizo.Serialization.ArchiveReader.ClassReader (this.ReadAudioEnvironment));
			reader.AddClass (typeof (AudioView), new Renvizo.Serialization.ArchiveReader.ClassReader (this.ReadAudioView));
			reader.AddClass (typeof (ProductInstanceDrawObjectCollection), new Renvizo.Serialization.ArchiveReader.ClassReader (this.ReadPidoc));
		}

		private void ReadAudioEnvironment(Renvizo.Serialization.ArchiveReader reader, object obj)
		{
			(obj as AudioEnvironment).View = reader.ReadClass() as AudioView;
			(obj as AudioEnvironment).Environment = reader.ReadClass() as Renvizo.Project.Environment;
		}

		/// <summary>
		/// Walks depth-first in pre-order, so the handler sees a node before its children. Any draw
		/// object that enumerates DrawObjects is treated as a group and descended into.
		/// </summary>
		private void VisitDrawObject (Renvizo.Drawing.DrawObject drawObject, System.Action <DrawObject> visitHandler)
		{
			visitHandler (drawObject);

			System.Collections.Generic.IEnumerable <DrawObject> group = drawObject as System.Collections.Generic.IEnumerable <DrawObject>;
			if (group != null)
			{
				foreach (DrawObject child in group)
				{
					VisitDrawObject (child, visitHandler);
				}
			}
		}

		internal void ReadDocument (Renvizo.Serialization.ArchiveReader reader, object obj)
		{
			Document document = obj as Document;

			document.ProjectView = reader.ReadClass() as ProjectView;
			reader.ReadCollection <AudioView> (document.AudioViews);

			// Get attributes from project.
			IProjectService projectService = reader.GetService (typeof (IProjectService)) as IProjectService;
			// Without a project service, the attributes read from the archive are kept unchanged.
			if (projectService != null)
			{
				foreach (AudioView view in document.AudioViews)
				{
					this.VisitDrawObject (view.DrawObjects, delegate (DrawObject drawObject)
					{
						ProductInstanceDrawObjectCollection productObject = drawObject as ProductInstanceDrawObjectCollection;
						if (productObject != null)
						{
							if (productObject.ProductInstance != null)
							{
								// Attributes are looked up by the product instance's Guid. A null
								// or empty result leaves that collection's texts as they were
								// read.
								AttributeCollection attributes = projectService.GetInstanceAttributes (productObject.ProductInstance.Guid);
								if (attributes != null && attributes.Count > 0)
								{
									// The inner walk covers this collection and all of its nested
									// children. For a text whose attribute Guid is G, the first
									// project attribute with Guid G replaces it. Texts with no
									// match keep their archived attribute.
									this.VisitDrawObject (productObject, delegate (DrawObject drawObject1)
									{
										TextDrawObject text = drawObject1 as TextDrawObject;
										if (text != null && text.Attribute != null)
										{
											foreach (Renvizo.Attribute attr in attributes)
											{
												if (attr.Guid == text.Attribute.Guid)
												{
													text.Attribute = attr;
													break;
												}
											}
										}
									});
								}
							}
						}
					});
				}
			}
		}

		private void ReadAudioView(Renvizo.Serialization.ArchiveReader reader, object obj)
		{
			(obj as AudioView).Environment = reader.ReadClass() as Renvizo.Project.Environment;
			(obj as AudioView).Audio = reader.ReadClass() as AudioEnvironment;

			// Environment and Audio are read before the base drawing view, mirroring
			// WriteAudioView.
			base.ReadDrawingView(reader, obj);
		}

		private void ReadPidoc (Renvizo.Serialization.ArchiveReader reader, object obj)
		{
			ProductInstanceDrawObjectCollection doc = obj as ProductInstanceDrawObjectCollection;
			base.ReadDrawObjects (reader, doc);
			doc.ProductInstance = reader.ReadClass() as Renvizo.Project.ProductInstance;
		}
	}
}
