using UnityEngine;

/// <summary>
/// Base class for all views
/// </summary>
public class ViewBase<T> : MonoBehaviour where T : ViewBase<T>
{

    /// <summary>
    /// The instance of this view
    /// </summary>
    private static T _instance;
    /// <summary>
    /// Holds the most recently instantiated view object for this view type.
    /// </summary>
    protected static GameObject prefGo;

    /// <summary>
    /// The instance of this view
    /// </summary>
    public static T Instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// Is there an instance of this view
    /// </summary>
    public static bool Exists { get; private set; }


    /// <summary>
    /// Loads the view prefab and adds the view script to it.
    /// </summary>
    public static void OpenView(string path)
    {
        // Load prefab if the instance hasn't been set
        if (Instance == null)
        {
            // The prefab is instantiated first and T is added afterwards, so the instance
            // registers in Awake when the component is added.
            prefGo = GameObject.Instantiate(ResourcesLoad.Load(path) as GameObject);
            prefGo.AddComponent<T>();
        }
        else
        {
            // An existing but hidden view is shown again rather than created a second time.
            if (!Instance.gameObject.activeSelf)
            {
                Instance.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Called when the view is created, this makes sure
    /// that the instance is set at all times.
    /// </summary>
    protected virtual void Awake()
    {
        // The first instance registers itself; a second instance of the same type throws, so each
        // view type has one live object.
        if (_instance == null)
        {
            _instance = (T)this;
            Exists = true;
        }
        else if (_instance != this)
        {
            Debug.Log(_instance);
            throw new System.InvalidOperationException("Can't have two instances of a view");
        }
    }
}
