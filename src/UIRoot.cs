/*
 * Polls keys each frame: Escape closes the top screen or, when none is open, opens the quit
 * screen; P pushes the screen chosen in mtype; C spawns a road car that loops around the track.
 */
using UnityEngine;
using DG.Tweening;

public class UIRoot : MonoBehaviour {
	/// <summary>
	/// Panel type set in the Inspector and opened by the P key.
	/// </summary>
	public PanelType mtype;

	void Update () {
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			//栈中没有面板时，弹出退出广告弹窗
			if (UIPanelManager.Instance.GetPanelStakc.Count == 0)
            {
				Debug.Log("广告_退出");
				// Once QuitPanel is on the stack, the next Escape pops it instead of pushing it
				// again.
				UIPanelManager.Instance.PushPanel(PanelType.QuitPanel);
                return;
            }
			
			UIPanelManager.Instance.PopPanel();
		}
		if(Input.GetKeyUp(KeyCode.P))
        {
			UIPanelManager.Instance.PushPanel(mtype);
        }
		if (Input.GetKeyUp(KeyCode.C))
        {
			GameObject tempObj = Instantiate(ResourcesLoad.Load<GameObject>("Prefab/RoadCar/RoadCar"));
			// The car is parented under the road object found by this scene path.
			tempObj.transform.SetParent(GameObject.Find("Canvas/GameView/GameView/CarRoad").transform);

			

			Vector3[] wayPoints = new Vector3[] {
				new Vector3(-0.505815f, -0.4121456f, 0.0f),
				new Vector3(-0.4072551f, -0.6199617f, 0.0f),
				new Vector3(-0.2542101f, -0.713345f, 0.0f),
				new Vector3(-0.002593935f, -0.715939f, 0.0f),
				new Vector3(0.3028193f,  -0.6931725f, 0.0f),
				new Vector3(0.4518632f, -0.5890782f, 0.0f),
				new Vector3(0.4897156f, -0.4163766f, 0.0f),
				new Vector3(0.4880731f, -0.1777375f, 0.0f),
				new Vector3(0.4862663f, 0.5787935f, 0.0f),
				new Vector3(0.4182136f, 0.768661f, 0.0f),
				new Vector3(0.300107f, 0.8364272f, 0.0f),
				new Vector3(0.003872395f, 0.857725f, 0.0f),
				new Vector3(-0.2613835f, 0.8499804f, 0.0f),
				new Vector3(-0.4789855f, 0.6604513f, 0.0f)
			};
			// Waypoints are world positions; the car moves through them in straight segments over
			// 30 seconds at constant speed, and SetLoops(-1) repeats the path without end.
			tempObj.transform.DOPath(wayPoints, 30.0f, PathType.Linear, PathMode.TopDown2D, 10, null).SetLoops(-1).SetEase(Ease.Linear).SetDelay(0);


		}
	}
}
