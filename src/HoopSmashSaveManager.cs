/*
 * Save data manager for the project. Instance looks it up through MonoSingleton<SaveDataManager>,
 * and CreateBuckets adds the progress and gameplay buckets after the base buckets.
 */
using Evrario;
using Evrario.Utils;
using Core.Utils;
using UnityEngine;

/// <summary>
/// Bespoke Save Manager to help with save data
/// </summary>
public class HoopSmashSaveManager : EvrarioSaveDataManager
{
    public static HoopSmashSaveManager Instance
    {
        get
        {
            return MonoSingleton<SaveDataManager>.GetTypedInstance<HoopSmashSaveManager>();
        }
    }

    protected override void CreateBuckets()
    {
        base.CreateBuckets();

        AddBucket(new BucketProgress());
        AddBucket(new BucketGameplay());
    }
}
