/*
 * Pushes the inspector-chosen sorting layer name and order onto every Renderer on the same
 * GameObject, both at Awake and whenever an inspector value changes, so the draw order also shows
 * in edit mode.
 */
using System;
using UnityEngine;

// Sorting Layerの設定，Orderの設定をエディタから制御・表示できるように，
// ExecuteInEditモードで更新
[ExecuteInEditMode]
[RequireComponent(typeof(Renderer))]
public class SortingLayer : MonoBehaviour
{
	// Sort Layerタグ
	[SortingLayer]
	[SerializeField]
	string layerName = "Default";

	// Layerからの相対深度
	[SerializeField]
	int orderInLayer = 0;

	Renderer _renderer;

	void Awake()
	{
		LayerName = layerName;
		OrderInLayer = orderInLayer;
	}

	void OnValidate()
	{
		LayerName = layerName;
		OrderInLayer = orderInLayer;
	}

	public string LayerName
	{
		get { return layerName; }
		set {
			layerName = value;
			// Every attached Renderer is updated, not only the first, since GetComponents returns
			// all of them.
			foreach(Renderer renderer in GetComponents<Renderer>() ){
				renderer.sortingLayerName = layerName;
			}
		}
	}

	public int OrderInLayer
	{
		get { return orderInLayer; }
		set {
			orderInLayer = value;
			foreach(Renderer renderer in GetComponents<Renderer>() ){
				renderer.sortingOrder = orderInLayer;
			}
		}
	}
}

// エディタからレイヤを選択できるように Attribute でぶら下げ
class SortingLayerAttribute : PropertyAttribute {}
