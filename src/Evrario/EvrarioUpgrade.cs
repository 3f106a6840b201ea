/*
 * Describes an upgrade as a server document whose fields are bound to server keys through getter
 * mappings. The nested level type binds only its cost, and the parameters type nested in it binds
 * nothing.
 */
using System;
using LanneVik;

namespace Evrario
{
    [Serializable]   
    public class EvrarioUpgrade : ServerObjectDocument
    {
        public string name;
        public string clientID;
        public int order;
        public bool upgradeIndefinately;   

        public EvrarioUpgrade() : base()
        {
        }

        #region ServerObject
        protected override void AddMappings()
        {
            // The base mappings are added first, then this type's four fields under snake_case
            // keys.
            base.AddMappings();
            AddMapping("name", () => name);
            AddMapping("client_id", () => clientID);
            AddMapping("order", () => order);
            AddMapping("upgrade_indefinitely", ()=>upgradeIndefinately);
        }
        #endregion
        #region UpgradeLevel
        [Serializable]
        public class UpgradeLevel : ServerObjectBase
        {
            public long cost;

            public UpgradeLevel() : base()
            {
            }

            #region ServerObject
            protected override void AddMappings()
            {
                // A level maps only the cost key here.
                AddMapping("cost", () => cost);
            }
            #endregion
            #region Parameters
            [Serializable]
            public class Parameters : ServerObjectBase
            {
                public Parameters() : base()
                {
                }

                #region ServerObject
                protected override void AddMappings()
                {
                }
                #endregion
            }
            #endregion
        }
        #endregion
    }
}
