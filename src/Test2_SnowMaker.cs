/*
 * Simulates and draws snow particles entirely on the GPU. Start fills one compute buffer with
 * random positions, drift vectors, colours and radii, and binds that buffer to both the material
 * and the compute shader, so particle data never returns to the CPU. Each Update passes the frame
 * time to kernel 0, which moves the particles in place. OnRenderObject then draws one point per
 * element.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class Test2_SnowMaker : MonoBehaviour {

	// 弾幕のシェーダー。
	public Shader bulletsShader;
	
	// 弾幕のテクスチャー。
	public Texture bulletsTexture;
	
	// 弾幕の動きを決めるコンピュートシェーダー。
	public ComputeShader bulletsComputeShader;

	// 弾幕のマテリアル。
	private Material bulletsMaterial;
	
	// 弾幕の情報を保持するバッファ。
	private ComputeBuffer bulletsBuffer;

	// 雪が舞う範囲を設定
	public BoxCollider2D snowAreaXY;
	public float snowAreaZmin = -1f;
	public float snowAreaZmax =  1f;
	public float radiusMin = 0.05f;
	public float radiusMax = 0.1f;
	/// <summary>
	/// Particle count. It fixes the buffer length at Start, so changing it afterwards has no
	/// effect.
	/// </summary>
	public int Num;

	// 弾幕を消す時の処理
	private void OnDestroy () {
		// バッファを解放。
		bulletsBuffer.Release();
	}
	
	// 初期化処理。
	private void Start () {
		// マテリアルを作る。
		bulletsMaterial = new Material(bulletsShader);
		
		// バッファを作る。
		InitializeComputeBuffer();
		
		// マテリアルを初期化する。
		InitializeMaterial();
	}
	
	// 毎フレーム実行。
	private void Update () {
		// どのバッファを使えば良いかを教える。
		bulletsComputeShader.SetBuffer(0, "Bullets", bulletsBuffer);
		
		// フレーム時間を指定する。
		bulletsComputeShader.SetFloat("DeltaTime", Time.deltaTime);
		
		// コンピュートシェーダー実行。
		bulletsComputeShader.Dispatch(0, bulletsBuffer.count / 8 + 1, 1, 1);
	}
	
	// マテリアルを初期化する。
	private void InitializeMaterial () {
		bulletsMaterial.SetTexture("_MainTex", bulletsTexture);
		bulletsMaterial.SetBuffer("Bullets", bulletsBuffer);
	}
	
	// バッファを初期化する。
	private void InitializeComputeBuffer () {
		// バッファ確保。
		bulletsBuffer = new ComputeBuffer(Num, Marshal.SizeOf(typeof(Bullet)));
		
		// 初期データを作る。
		var bullets = new Bullet[bulletsBuffer.count];

		// 範囲を設定する
		float bX = snowAreaXY.offset.x - snowAreaXY.size.x / 2 + transform.position.x;
		// These are world edges from the collider offset and size plus the transform position,
		// ignoring rotation and scale. For example, offset (0,0), size (10,4) and position (2,1)
		// give X from -3 to 7 and Y from -1 to 3. Z is taken as set, without the transform.
		float bX2 =snowAreaXY.offset.x + snowAreaXY.size.x / 2 + transform.position.x;
		float bY =snowAreaXY.offset.y - snowAreaXY.size.y / 2 + transform.position.y;
		float bY2 =snowAreaXY.offset.y + snowAreaXY.size.y / 2 + transform.position.y;
		float bZ = snowAreaZmin;
		float bZ2 =snowAreaZmax;
		Color setColor = Color.white;

		for (var i = 0; i < bulletsBuffer.count; ++i) {
			bullets[i] = new Bullet(
				new Vector3(
					Random.Range(bX, bX2), 
					Random.Range(bY, bY2), 
					Random.Range(bZ, bZ2)),
				new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f)) * 0.5f,
				setColor,
				Random.Range(radiusMin, radiusMax)
			);
		}
		
		// バッファにデータを設定する。
		bulletsBuffer.SetData(bullets);
	}
	
	// 弾幕を描画する。
	private void OnRenderObject () {
		// マテリアルを設定。
		bulletsMaterial.SetPass(0);
		
		// Graphics.DrawProceduralで指定するとバッファの内容でインスタンシング描画をしてくれる。
		Graphics.DrawProcedural(MeshTopology.Points, bulletsBuffer.count);
	}
	
	// 弾の情報を管理する構造体。
	private struct Bullet {
		// 位置。
		public Vector3 pos;
		// 加速度。
		public Vector3 accel;
		// 色。
		public Color color;
		// 半径。
		public float rad;
		
		// コンストラクタ。
		public Bullet (Vector3 pos, Vector3 accel, Color color, float rad) {
			this.pos = pos;
			this.accel = accel;
			this.color = color;
			this.rad = rad;
		}
	}
}
