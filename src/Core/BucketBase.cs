using System.Collections.Generic;

namespace Core
{
    /// <summary>
    /// A group of save keys. The keys a bucket adds are saved under its bucket key.
    /// </summary>
    public abstract class BucketBase
    {
        public virtual void AddKeys(Dictionary<string, BucketBase> keyBucketDict)
        {
        }

        public abstract string GetBucketKey();
    }
}
