/*
 * Holds palette IDs in order, mapped under ordered_palette_ids after the base document's mappings.
 */
using System;
using Evrario;

namespace HoopSmashServerObject
{
	[ Serializable ]
	public class PaletteOrder : ServerObjectDocument
	{
		public string[] orderedPaletteIDs;
		
		protected override void AddMappings() {
			base.AddMappings();
			AddMapping<string[]>("ordered_palette_ids", () => orderedPaletteIDs);
		}
	}
}
