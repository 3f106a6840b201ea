/*
 * Describes a level as an array of hoops plus difficulty, name and category ID, and each class
 * pairs its fields with snake_case keys in AddMappings through lambdas that read the field's
 * current value.
 */
using System;
using Evrario;

namespace HoopSmashServerObject
{
	[ Serializable ]
	public class LevelChunk : ServerObjectDocument
	{
		[ Serializable ]
		public class Hoop : ServerObjectBase
		{
			public int size;
			public float rotateTime;
			public bool clockwise;
			
			/// <summary>
			/// Unlike the outer chunk, Hoop does not call base.AddMappings first.
			/// </summary>
			protected override void AddMappings() {
				AddMapping<int>("smashable_area_size", () => size);
				AddMapping<float>("rotation_interval", () => rotateTime);
				AddMapping<bool>("clockwise", () => clockwise);
			}
		}
		
		public Hoop[] hoops;
		public int difficulty;
		public string name;
		public string categoryID;
		
		protected override void AddMappings() {
			base.AddMappings();
			AddMapping<Hoop[]>("hoops", () => hoops);
			AddMapping<int>("difficulty", () => difficulty);
			AddMapping<string>("name", () => name);
			AddMapping<string>("category_id", () => categoryID);
		}
	}
}
