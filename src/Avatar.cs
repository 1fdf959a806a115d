/*
 * Picks a random Avatars index once, saves it under GAME_AVATAR, and shows that same sprite at its
 * native size on every later start.
 */
using UnityEngine;
using UnityEngine.UI;

public class Avatar : MonoBehaviour
{
	public Image MImage;
	public Sprite[] Avatars;

	private void Start()
	{
		if (MImage == null)
		{
			return;
		}

		string Key = "GAME_AVATAR";
		int JIndex = PlayerPrefsExtension.GetPlayerPrefsInt(Key, -1);
		if (JIndex < 0)
		{
			JIndex = UnityEngine.Random.Range(0, Avatars.Length);
			PlayerPrefsExtension.SetPlayerPrefsInt(Key, JIndex);
		}

		MImage.sprite = Avatars[JIndex];
		MImage.SetNativeSize();
	}
}
