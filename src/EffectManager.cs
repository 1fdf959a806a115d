/*
 * Keeps one lazily created instance that hands out fresh effect objects. Every property read loads
 * a prefab by path and instantiates a new copy, so each read adds a new GameObject to the scene
 * that this class never destroys. The coin and car trail properties load through ResourcesLoad,
 * and the helper and weal panel properties load through Unity's Resources.Load. The three
 * WealPanel properties also attach UIParticleScale to the new copy before returning it.
 */
using UnityEngine;
public class EffectManager
{
    private static EffectManager mInstance;

    public static EffectManager Instance
    {
        get
        {
            // Created on the first read of Instance and kept for the rest of the run.
            if (mInstance == null)
            {
                mInstance = new EffectManager();
            }
            return mInstance;
        }
    }

    //#金钱金额变化特效
    public GameObject Coin_bomb
    {
        // Reading this property twice creates two separate effects, so keep the returned reference
        // instead of reading it again.
        get
        {
            return GameObject.Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Effect/bs/effect_shoujinbi"));
        }
    }

    public GameObject CarTrail
    {
        get
        {
            // A trail prefab separate from the six numbered colour trails below.
            return GameObject.Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Effect/bs/effect_JinYanTuoWei"));
        }
    }

    public GameObject CarTrail_red
    {
        get
        {
            // The colour trails map to numbered prefabs in order: red 1, yellow 2, blue 3, violet
            // 4, break 5, orange 6.
            return GameObject.Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Effect/bs/effect_qichetuowei1"));
        }
    }

    public GameObject CarTrail_yellow
    {
        get
        {
            return GameObject.Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Effect/bs/effect_qichetuowei2"));
        }
    }

    public GameObject CarTrail_blue
    {
        get
        {
            return GameObject.Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Effect/bs/effect_qichetuowei3"));
        }
    }

    public GameObject CarTrail_violet
    {
        get
        {
            return GameObject.Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Effect/bs/effect_qichetuowei4"));
        }
    }

    public GameObject CarTrail_break
    {
        get
        {
            return GameObject.Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Effect/bs/effect_qichetuowei5"));
        }
    }

    public GameObject CarTrail_orange
    {
        get
        {
            return GameObject.Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Effect/bs/effect_qichetuowei6"));
        }
    }

    public GameObject Helper_xin
    {
        get
        {
            // The path is looked up relative to a Resources folder, not through ResourcesLoad like
            // the properties above.
            return GameObject.Instantiate(Resources.Load<GameObject>("Prefab/Effect/bs/effect_msqinmi"));
        }
    }

    public GameObject Helper_GetCoins
    {
        get
        {
            return GameObject.Instantiate(Resources.Load<GameObject>("Prefab/Effect/bs/effect_msjinbilingqu"));
        }
    }

    public GameObject Helper_work
    {
        get
        {
            return GameObject.Instantiate(Resources.Load<GameObject>("Prefab/Effect/bs/effect_msjinbiman"));
        }
    }

    public GameObject Helper_Flower
    {
        get
        {
            return GameObject.Instantiate(Resources.Load<GameObject>("Prefab/Effect/bs/effect_meiguihua"));
        }
    }

    public GameObject WealPanel_Effect
    {
        get
        {
            // UIParticleScale is added to the instantiated copy on every read, never to the loaded
            // prefab itself.
            GameObject effect = GameObject.Instantiate(Resources.Load<GameObject>("Prefab/Effect/bs/effect_dengrufuli"));
            effect.AddComponent<UIParticleScale>();
            return effect;
        }
    }

    public GameObject WealPanel_btnEffect
    {
        get
        {
            GameObject effect = GameObject.Instantiate(Resources.Load<GameObject>("Prefab/Effect/bs/effect_lingqu"));
            effect.AddComponent<UIParticleScale>();
            return effect;
        }
    }

    public GameObject WealPanel_SevenEffect
    {
        get
        {
            GameObject effect = GameObject.Instantiate(Resources.Load<GameObject>("Prefab/Effect/bs/effect_dengruqitian"));
            effect.AddComponent<UIParticleScale>();
            return effect;
        }
    }
}
