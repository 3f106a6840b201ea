/*
 * Holds a single level multiplier, mapped under a key matching its field name.
 */
using System;
using Evrario;

namespace HoopSmashServerObject
{
	[ Serializable ]
	public class ScoreSettings : ServerObjectBase
	{
		public float levelMultiplier;

		protected override void AddMappings()
		{
			AddMapping<float>("levelMultiplier", () => levelMultiplier);
		}
	}
}
