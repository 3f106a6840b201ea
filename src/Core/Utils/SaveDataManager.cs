/*
 * Reads and writes typed save values through PlayerPrefs, first turning each key into its stored
 * name through the buckets added at Init. Every accessor is static, but each one goes through
 * GetSaveKey, which reads the singleton's key-to-bucket map. Buckets therefore have to be added
 * before any of their keys are read or written. The bool and long accessors are built on top of
 * the int and string ones, so every value ends up as a PlayerPrefs int or string.
 */
using System.Collections.Generic;
using Core.XP;
using UnityEngine;

namespace Core.Utils
{
    /// <summary>
    /// Save data kept across runs in PlayerPrefs. A key that belongs to a bucket is stored as
    /// "BUCKET_KEY.key", any other key as it is. Bools are stored as 0 or 1, longs as text.
    /// </summary>
    public class SaveDataManager : MonoSingleton<SaveDataManager>
    {
        private const string BUCKET_SEPARATOR = ".";

        /// <summary>
        /// Maps each key a bucket claims to that bucket, and is filled only through AddBucket; a
        /// key missing from it is saved under its own name.
        /// </summary>
        private Dictionary<string, BucketBase> m_keyBucketDict = new Dictionary<string, BucketBase>();

        protected override void Init()
        {
            CreateBuckets();
        }

        /// <summary>
        /// Derived managers override this to add their own buckets; an override that does not call
        /// the base leaves out the XP bucket.
        /// </summary>
        protected virtual void CreateBuckets()
        {
            AddBucket(new BucketXP());
        }

        protected void AddBucket(BucketBase bucket)
        {
            // The bucket writes its own keys into the shared map, so which keys are bucketed
            // depends on each bucket's AddKeys.
            bucket.AddKeys(m_keyBucketDict);
        }

        public void Save(bool inBackground)
        {
            // PlayerPrefs already writes through on every set, so there is nothing to run later.
            PlayerPrefs.Save();
        }

        #region Int

        public static int GetInt(string key, int defaultValue)
        {
            return PlayerPrefs.GetInt(GetSaveKey(key), defaultValue);
        }

        public static int GetInt(string keyPrefix, string key, int defaultValue)
        {
            // The prefix is joined to the key before the bucket lookup, so a bucket has to list
            // the joined key; prefix "a_" with key "b" is looked up as "a_b".
            return GetInt(keyPrefix + key, defaultValue);
        }

        public static void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(GetSaveKey(key), value);
        }

        #endregion

        #region Bool

        public static bool GetBool(string key, bool defaultValue)
        {
            // The default is passed down as 1 or 0, so a missing key returns the given default and
            // any nonzero stored int reads as true.
            return GetInt(key, defaultValue ? 1 : 0) != 0;
        }

        public static void SetBool(string key, bool value)
        {
            SetInt(key, value ? 1 : 0);
        }

        public static void SetBool(string keyPrefix, string key, bool value)
        {
            SetBool(keyPrefix + key, value);
        }

        #endregion

        #region Long

        public static long GetLong(string key, long defaultValue)
        {
            // An empty string stands for a missing key, so a stored empty value also gives the
            // default; any other text goes to long.Parse, which throws on text that is not a
            // number.
            string value = GetString(key, string.Empty);

            return value.Length == 0 ? defaultValue : long.Parse(value);
        }

        public static void SetLong(string key, long value)
        {
            SetString(key, value.ToString());
        }

        public static void SetLong(string keyPrefix, string key, long value)
        {
            SetLong(keyPrefix + key, value);
        }

        #endregion

        #region String

        public static string GetString(string key, string defaultValue)
        {
            return PlayerPrefs.GetString(GetSaveKey(key), defaultValue);
        }

        public static void SetString(string key, string value)
        {
            PlayerPrefs.SetString(GetSaveKey(key), value);
        }

        #endregion

        private static string GetSaveKey(string key)
        {
            BucketBase bucket;

            // This reads Instance, so even the static accessors need the singleton to exist.
            if (Instance.m_keyBucketDict.TryGetValue(key, out bucket))
            {
                return bucket.GetBucketKey() + BUCKET_SEPARATOR + key;
            }

            return key;
        }
    }
}
