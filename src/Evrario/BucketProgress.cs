/*
 * Save-data bucket whose keys are stored with the BUCKET_PROGRESS prefix.
 */
using Core;

namespace Evrario
{
    public class BucketProgress : BucketBase
    {
        private const string BUCKET_KEY = "BUCKET_PROGRESS";

        public override string GetBucketKey()
        {
            return BUCKET_KEY;
        }
    }
}
