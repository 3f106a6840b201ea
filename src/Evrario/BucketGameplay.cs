/*
 * Save-data bucket whose keys are stored with the BUCKET_GAMEPLAY prefix.
 */
using Core;

namespace Evrario
{
    public class BucketGameplay : BucketBase
    {
        private const string BUCKET_KEY = "BUCKET_GAMEPLAY";

        public override string GetBucketKey()
        {
            return BUCKET_KEY;
        }
    }
}
