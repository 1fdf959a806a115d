/*
 * An empty MonoBehaviour that adds no behaviour to its GameObject.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FilpOver : MonoBehaviour {
}
