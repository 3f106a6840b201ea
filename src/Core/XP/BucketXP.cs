/*
 * Save bucket for XP data; it registers its four field keys so that a lookup by any of them
 * resolves to this bucket.
 */
namespace Core.XP
{
	public class BucketXP : BucketBase
	{
		private const string BUCKET_KEY = "BUCKET_XP";
		
		public const string EXPERIENCE= "experience";
		public const string LEVEL = "level";
		
		public const string HAS_SEEN_FTUE = "has_seen_ftue";
		
		public const string NUMBER_OF_PRIZE_UNLOCKS ="number_of_prize_unlocks";

		public BucketXP()
		{}

		public override void AddKeys(System.Collections.Generic.Dictionary<string, BucketBase> keyBucketDict)
		{
			base.AddKeys(keyBucketDict);
			
			// Dictionary.Add throws if another bucket has already registered any of these keys.
			keyBucketDict.Add(EXPERIENCE, this);
			keyBucketDict.Add(LEVEL, this);
			keyBucketDict.Add(HAS_SEEN_FTUE, this);
			keyBucketDict.Add(NUMBER_OF_PRIZE_UNLOCKS, this);
		}
		
		public override string GetBucketKey()
		{
			return BUCKET_KEY;
		}
	}
}
