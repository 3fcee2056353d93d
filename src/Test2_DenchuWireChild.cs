/*
 * Component with empty Start and Update; it adds no behaviour.
 */
using UnityEngine;

/**
 * 電柱ワイヤーの動かない部分
 */
public class Test2_DenchuWireChild : MonoBehaviour {
	
	void Start () {
	}
	
	void Update () {
	
	}
}
