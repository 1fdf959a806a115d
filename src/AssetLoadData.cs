/*
 * One finished asset load, handed to the AssetLoadCallback: the loaded object (null when nothing
 * was found at the path).
 */
namespace Engine
{
    public class AssetLoadData
    {
        public UnityEngine.Object m_assetObject;
    }
}
