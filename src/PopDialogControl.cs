/*
 * Builds pop-up UI by instantiating prefabs from Resources paths under the scene object named
 * SecPage; the loading overlay uses SecPageCanvas instead. Each method finds its parent by name,
 * instantiates the prefab, activates it and parents it with its local layout kept, then adds
 * caller callbacks to child buttons found by exact object name. When the parent is missing, the
 * method shows nothing and returns null. Callbacks are only added, so closing a dialog is left to
 * the prefab or the caller. Only the small tip view is tracked, so each new tip replaces the last
 * one.
 */
using UnityEngine;
using Engine.Utils;
using Util;

public class PopDialogControl : ControlsBase<PopDialogControl>
{
    /// <summary>
    /// Parameterless callback type used for every button hook below.
    /// </summary>
    public delegate void Callback();

    /// <summary>
    /// Last tip created by popTipsView, kept so the next call can destroy it first.
    /// </summary>
    private GameObject m_Tips;

    void Start()
    {

    }

    void Update()
    {
      
    }


    public void Init()
    {
       
    }

  

    public void popDialogLogic(GameObject go)
    {
        Debug.Log(go.name);
    }

    public GameObject popDialogueBox()
    {
        // C# prefers the overload that needs no default arguments, so this resolves to the
        // single-parameter popSecPageDialog and wires no callbacks.
        return popSecPageDialog("Prefab/Public/DialogueBox");
    }
	
	
	 //弹出二级页面  无参
    public GameObject popSecPageDialog(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            return null;
        }

        // GameObject.Find only returns active objects, so SecPage must already be active in the
        // scene for any dialog to appear.
        GameObject parent = null;
        // Both branches look up the same SecPage object, so SceneTag does not change the result.
        if (Singleton<SceneManager>.Instance.SceneTag == 4)
        {
            parent = GameObject.Find("SecPage");
        }
        else
        {
            parent = GameObject.Find("SecPage");
        }
        if (parent != null)
        {
            // The loaded asset is cast with as; if the path does not name a GameObject prefab,
            // Instantiate receives null and throws.
            GameObject dialog = GameObject.Instantiate(ResourcesLoad.Load(path) as GameObject, Vector3.zero, Quaternion.identity);
            parent.SetActive(true);
            dialog.SetActive(true);
            // Passing false keeps the prefab's local position, rotation and scale relative to
            // SecPage, rather than its world placement.
            dialog.transform.SetParent(parent.transform, false);
            return dialog;
        }

        return null;
    }
	
	
	 //弹出二级页面  无参
    public GameObject popSecPageDialog(string path, PopDialogControl.Callback func = null)
    {
        if (string.IsNullOrEmpty(path))
        {
            return null;
        }

        GameObject parent = null;
        if (Singleton<SceneManager>.Instance.SceneTag == 4)
        {
            parent = GameObject.Find("SecPage");
        }
        else
        {
            parent = GameObject.Find("SecPage");
        }
        if (parent != null)
        {

            GameObject dialog = GameObject.Instantiate(ResourcesLoad.Load(path) as GameObject, Vector3.zero, Quaternion.identity);
            parent.SetActive(true);
            dialog.SetActive(true);
            dialog.transform.SetParent(parent.transform, false);
            // GetComponentsInChildren includes the dialog root but skips inactive children by
            // default. Every active node named exactly button gets func, so several such buttons
            // all call it.
            if (func != null)
            {
                RectTransform[] todos = dialog.GetComponentsInChildren<RectTransform>();
                foreach (RectTransform todo in todos)
                {

                    if (todo.name == "button" && func != null)
                    {
                        // The listener is added alongside any the prefab already has; only the
                        // caller's delegate runs here.
                        todo.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(delegate () 
                            {
                                func();
                            });
                    }

                }
            }
            return dialog;
        }
        return null;
    }
	
	
	//弹出二级页面  带参
    public GameObject popSecPageDialog(string path, string data, PopDialogControl.Callback func = null, PopDialogControl.Callback funca = null)
    {
        if (string.IsNullOrEmpty(path))
        {
            return null;
        }

        GameObject parent = null;
        parent = GameObject.Find("SecPage");

        if (parent != null)
        {
            GameObject dialog = GameObject.Instantiate(ResourcesLoad.Load(path) as GameObject, Vector3.zero, Quaternion.identity);
            parent.SetActive(true);
            dialog.SetActive(true);
            dialog.transform.SetParent(parent.transform, false);
            // The nodes are wired for whatever was passed: the tip text for data, button for func,
            // button1 and close for funca.
            if (data != null || func != null || funca != null)
            {
                RectTransform[] todos = dialog.GetComponentsInChildren<RectTransform>();
                foreach (RectTransform todo in todos)
                {
                    // A node named tip must carry a Text component, otherwise GetComponent returns
                    // null and the assignment throws.
                    if (todo.name == "tip")
                    {
                        todo.GetComponent<UnityEngine.UI.Text>().text = data;
                    }
                    if (todo.name == "button" && func != null)
                    {
                        todo.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(delegate ()
                        {
                            func();
                        });
                    }
                    if (todo.name == "button1" && funca != null)
                    {
                        todo.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(delegate ()
                        {
                            funca();
                        });
                    }
                    // Both button1 and close run funca, so the second action and closing share one
                    // handler.
                    if (todo.name == "close" && funca != null)
                    {
                        todo.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(delegate ()
                        {
                            funca();
                        });
                    }

                }
            }
            return dialog;
        }
        return null;
    }
	
	
	//弹出二级页面  带参
    public GameObject popTipsDialog(string data, PopDialogControl.Callback func = null,PopDialogControl.Callback closeFunc=null)
    {

        GameObject parent = GameObject.Find("SecPage");
        if(parent!=null)
        {
            // The root of this prefab must carry TipsDialogView, whose m_Content receives the
            // message text.
            GameObject dialog = GameObject.Instantiate(ResourcesLoad.Load("Prefab/Public/TipsDialog") as GameObject, Vector3.zero, Quaternion.identity);
          
            if (dialog != null)
            {
                dialog.SetActive(true);
                dialog.transform.SetParent(parent.transform, false);
                dialog.GetComponent<TipsDialogView>().m_Content.text = data;
                // Each button is wired only for the callback passed for it.
                if (func != null || closeFunc != null)
                {
                    RectTransform[] todos = dialog.GetComponentsInChildren<RectTransform>();
                    foreach (RectTransform todo in todos)
                    {

                        if (todo.name == "sure" && func != null)
                        {
                            todo.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(delegate ()
                            {
                                func();
                            });
                        }
                        if (todo.name == "close" && closeFunc !=null)
                        {
                            todo.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(delegate ()
                            {
                                closeFunc();
                            });
                        }
                    }
                }
                return dialog;
            }
     
        }

        return null;
    }
    /// <summary>
    /// Same flow as popTipsDialog, but with the DiamondDialog prefab, which must also carry
    /// TipsDialogView on its root.
    /// </summary>
    public GameObject popDiamondDialog(string data, PopDialogControl.Callback func = null, PopDialogControl.Callback closeFunc = null)
    {

        GameObject parent = GameObject.Find("SecPage");
        if (parent != null)
        {
            GameObject dialog = GameObject.Instantiate(ResourcesLoad.Load("Prefab/Public/DiamondDialog") as GameObject, Vector3.zero, Quaternion.identity);

            if (dialog != null)
            {
                dialog.SetActive(true);
                dialog.transform.SetParent(parent.transform, false);
                dialog.GetComponent<TipsDialogView>().m_Content.text = data;
                if (func != null || closeFunc != null)
                {
                    RectTransform[] todos = dialog.GetComponentsInChildren<RectTransform>();
                    foreach (RectTransform todo in todos)
                    {

                        if (todo.name == "sure" && func != null)
                        {
                            todo.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(delegate ()
                            {
                                func();
                            });
                        }
                        if (todo.name == "close" && closeFunc != null)
                        {
                            todo.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(delegate ()
                            {
                                closeFunc();
                            });
                        }
                    }
                }
                return dialog;
            }

        }

        return null;
    }

    public void popTipsView(string data)
    {
		 // Vibration runs before the parent lookup, so the device vibrates even when no tip can be
		 // shown.
		 ViewBase<GameView>.Instance.Vibration();
        GameObject parent = GameObject.Find("SecPage");
        if (parent != null)
        {
            if (m_Tips != null)
            {
                // Destroy takes effect at the end of the frame, so the old tip may still render
                // for this frame beside the new one.
                GameObject.Destroy(m_Tips);
            }
            // Because SetParent below passes false, the spawn position (0, 200) becomes the tip's
            // local position under SecPage.
            m_Tips = GameObject.Instantiate(ResourcesLoad.Load("Prefab/Public/Tips") as GameObject, new Vector3(0, 200), Quaternion.identity);
            if (m_Tips != null)
            {
                m_Tips.SetActive(true);
                m_Tips.transform.SetParent(parent.transform, false);
                // The prefab needs a direct child named content with a Text component.
                m_Tips.transform.Find("content").GetComponent<UnityEngine.UI.Text>().text = data;
            }
        }
    }
    public void OpenLoading()
    {
      
        GameObject parent = GameObject.Find("SecPageCanvas");
        if (parent != null)
        {
            // Nothing checks for an existing overlay, so each call adds another loading instance.
            GameObject dialog = GameObject.Instantiate(ResourcesLoad.Load("Prefab/Load/loading") as GameObject, Vector3.zero, Quaternion.identity);
            parent.SetActive(true);
            dialog.SetActive(true);
            dialog.transform.SetParent(parent.transform, false);
        }
        
    }

    public void CloseLoading()
    {
        GameObject parent = GameObject.Find("SecPageCanvas");
        if (parent != null)
        {
            // Transform.Find searches only direct children and returns the first match, so each
            // call removes one overlay made by OpenLoading (Unity names the instance
            // loading(Clone)). Balance every OpenLoading with one CloseLoading.
            Transform loading = parent.transform.Find("loading(Clone)");
            if (loading != null)
            {
                GameObject.Destroy(loading.gameObject);
            }
        }
    }

    private Sprite getItemIcon(string data)
    {
        // The input needs at least two dash-separated parts with an integer second part, otherwise
        // ret[1] or int.Parse throws; for example, "a-3-10" parses 3. The method returns null in
        // every case.
        string[] ret = data.Split('-');
        if (ret.Length == 0)
        {
            return null;
        }
        int index = int.Parse(ret[1]);
        return null;
    }

    private string getNumText(string data)
    {
        // Returns the third dash-separated part; for example, "a-3-10" gives "10". Input with
        // fewer than three parts throws IndexOutOfRangeException.
        string[] ret = data.Split('-');
        return ret[2];
    }



}
