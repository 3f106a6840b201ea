/*
 * Holds a palette's type and four string entries (background, pole, smashable, solid), mapping
 * each under a key matching its field name after the base document's own mappings.
 */
using System;
using Evrario;

namespace HoopSmashServerObject
{
	[ Serializable ]
	public class Palette : ServerObjectDocument
	{	
		public string palette_type;
		
		public string background;
		public string pole;
		public string smashable;
		public string solid;
		
		protected override void AddMappings() {
			base.AddMappings();
			AddMapping<string>("palette_type", () => palette_type);
			AddMapping<string>("background", () => background);
			AddMapping<string>("pole", () => pole);
			AddMapping<string>("smashable", () => smashable);
			AddMapping<string>("solid", () => solid);
		}
	}
}
