/*
 * Gives each subclass T one shared static instance. The Instance getter lazily finds the first
 * active T in the loaded scene, and Awake registers the component itself if none is set yet. When
 * a second T wakes while another is registered, that newer component is destroyed, so the first
 * one found or awakened wins.
 */
using UnityEngine;

/// <summary>
/// MonoBehaviourを継承したSingletonクラス
/// ゲーム内でひとつしか存在しないクラスに利用
/// 別のシーンに同じシングルトンがあったら消える
/// ヒエラルキーのトップにあるオブジェクトだけしか対応していない
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour
    where T : SingletonMonoBehaviour<T>
{
    //子クラスからもアクセスできるように protected
    //Editor上で調べるとき(Start前)に使う static
    protected static T instance;
	static public T Instance
	{
		get
		{
			// 初回アクセス時(起動時)
			if (instance == null)
			{
				// SingletonMonoBehaviourを継承したクラスをアタッチしたいずれかのGameObjectを取得し，アタッチ．
				// (HierarchyのGameObjectからヒットする最初のインスタンスを取得する)
				instance = (T)FindObjectOfType (typeof(T));
				// それでもなお見つからなかったら
				if (instance == null)
				{
                    // 処理しない
				}
			}
			// This can still be null when no T exists in the scene.
			return instance;
		}
	}
 
    //c# クラスはコンストラクタを持つが，
    //Component にコンストラクタを持たせると，Unity の機能として使用できないため
    //コンストラクタにおける処理は Awake に変更
    //シングルトンになるようチェック (cf. SingletonMonoBehaviour<T>.Awake())
    protected void Awake()
    {
        CheckInstance();
    }
    
    //新しいインスタンスの生成時に既存のインスタンスを優先させる．
    //このことから，必ず「単一の」ゲーム内シングルトンであることが保証されている．
    protected bool CheckInstance()
	{
		// shared instance
        // 起動後初回アクセス時 (上の条件を抜けてきた instance==null を満たす)
		if (instance == null)
		{
            // 自身を instance にアタッチ
			instance = (T)this;
            // _instance の初回アクセス時のみ true
			return true;
        }
        // self instance
        // _instance に既存のインスタンスがアタッチされていた
		else if (Instance == this)
		{
            // GameObject の自分自身の<T>コンポーネントだった
			return true;
		}
        // other instance
		else
		{
            // 新しいインスタンスなのでガッツリ消去する
			Destroy(this);
			// Returns false so a caller can skip its own setup; only the component is destroyed,
			// and its GameObject stays.
			return false;
		}
	}
}
