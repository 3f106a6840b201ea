/*
 * Tags a downloadable prefab with a type id set in the Inspector, "DEFAULT" if unset.
 * AssetDownloadManager rejects a downloaded GameObject unless this id equals the requested type.
 */
using UnityEngine;
using Core.Utils;

namespace Core.AssetDownload
{
    public class DownloadedAsset : BaseBehaviour
    {
        private const string DEFAULT_ASSET_TYPE_ID = "DEFAULT";

        [SerializeField]
        private string m_assetTypeID = DEFAULT_ASSET_TYPE_ID;

        public string assetType
        {
            get
            {
                return m_assetTypeID;
            }
        }

        public DownloadedAsset()
        {
        }

        public bool IsAssetType(string assetType)
        {
            // The comparison is case-sensitive.
            return string.Compare(m_assetTypeID, assetType) == 0;
        }


        #region Unity functions
        protected override void Start()
        {
            base.Start();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
        #endregion Unity functions
    }
}
