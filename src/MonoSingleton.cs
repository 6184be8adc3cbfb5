/*
 * Awake keeps the first instance of T and at once destroys the whole object of any later copy,
 * while Instance falls back to a scene search when no Awake has registered one.
 */
using UnityEngine;

/// <summary>
/// シングルトンの基底クラス。最初にAwakeしたものがInstanceになり、OnInitializeが一度だけ呼ばれる。
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T> {

	private static T instance;

	// 自前のAwakeを持つ子クラスでは基底のAwakeが呼ばれないので、シーンから探す
	public static T Instance {
		get {
			if( instance == null ){
				instance = FindObjectOfType<T>();
			}
			return instance;
		}
	}

	void Awake () {
		if( instance == null ){
			instance = (T)this;
		}
		if( instance == this ){
			OnInitialize();
		}else{
			// 既にあるものが残り、あとから来たものは消える（Startも呼ばれない）
			DestroyImmediate(gameObject);
		}
	}

	// 初期化（子クラスで上書きする）
	public virtual void OnInitialize () {
	}
}
