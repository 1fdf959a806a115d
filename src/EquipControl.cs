/*
 * Singleton that loads equipment definitions from the Equip config once and keeps them by ID;
 * later calls return at once because the dictionary is already filled.
 */
using System.Collections.Generic;
using UnityEngine;

public class EquipControl : ControlsBase<EquipControl>
{
    public Dictionary<int, EquipDefine> m_dictEquipData = new Dictionary<int, EquipDefine>();
    public void LoadEquipDefine()
    {
        if (m_dictEquipData.Count > 0)
            return;

        // Duplicate IDs in the config would make Add throw partway through, leaving the dictionary
        // partly filled.
        List<EquipDefine> pDefineArray = Util.Singleton<ConfigDataManager>.Instance.LoadJson<EquipDefine>("Equip");
        for (int i = 0; i < pDefineArray.Count; ++i)
        {
            m_dictEquipData.Add(pDefineArray[i].ID, pDefineArray[i]);
        }
    }
}
