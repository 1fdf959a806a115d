/*
 * Keeps its GameObject alive when another scene is loaded.
 */
using UnityEngine;

//切换场景 gameObject 不销毁
public class DontDestroyOnSwitch : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}
