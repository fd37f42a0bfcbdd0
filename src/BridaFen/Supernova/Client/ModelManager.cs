using BridaFen.Common;

namespace BridaFen.Supernova.Client
{
    /// <summary>
    /// Older name of the model store: the same handler as SuperNovaModelManager.Instance.
    /// </summary>
    public static class ModelManager
    {
        public static BB2SupernovaModelHandler Instance
        {
            get
            {
                return SuperNovaModelManager.Instance as BB2SupernovaModelHandler;
            }
        }

        public static int MasterDataVersion
        {
            get
            {
                return Instance.MasterDataVersion;
            }

            set
            {
                Instance.MasterDataVersion = value;
            }
        }
    }
}
