/*
 * Holds one flick's data: where it began, where it is now, the elapsed time and its id.
 */
using UnityEngine;

namespace FlickParser{
// 1フリック分の情報（フリックの始点，現在点，経過時間，フリックID）
public class FlickParserArgs {
	public int id;
	public Vector2 startPoint;
	public Vector2 currentPoint;
	public float deltaTime;

	public FlickParserArgs(Vector2 startPoint, Vector2 currentPoint, float deltaTime, int id){
		this.startPoint = startPoint;
		this.currentPoint = currentPoint;
		this.deltaTime = deltaTime;
		this.id = id;
	}
}
}
