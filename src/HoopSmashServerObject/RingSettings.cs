/*
 * Holds first-ring settings, a fully-smashable flag and a rotate duration, each mapped under a key
 * identical to its camelCase field name.
 */
using System;
using Evrario;

namespace HoopSmashServerObject
{
	[ Serializable ]
	public class RingSettings : ServerObjectBase
	{
		public bool firstRingFullySmashable;
		public float firstRingRotateDuration;

		protected override void AddMappings()
		{
			AddMapping<bool>("firstRingFullySmashable", () => firstRingFullySmashable);
			AddMapping<float>("firstRingRotateDuration", () => firstRingRotateDuration);
		}
	}
}
