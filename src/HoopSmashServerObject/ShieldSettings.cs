/*
 * Holds shield appear and disappear delays as integers and a ring-breaking flag, each mapped under
 * a key equal to its field name.
 */
using System;
using Evrario;

namespace HoopSmashServerObject
{
	[ Serializable ]
	public class ShieldSettings : ServerObjectBase
	{
		public int disappearDelay;
		public int appearDelay;
		public bool shieldBreaksRing;

		protected override void AddMappings()
		{
			AddMapping<int>("disappearDelay", () => disappearDelay);
			AddMapping<int>("appearDelay", () => appearDelay);
			AddMapping<bool>("shieldBreaksRing", () => shieldBreaksRing);
		}
	}
}
