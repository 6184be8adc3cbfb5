/*
 * On each click or tap in the game scene, casts a ray from the camera against layers 8, 11 and 12
 * out to 30 units. If the first hit is not on layer 11, spawns the target prefab under the panel
 * at the touch point converted into the panel's local space. A hit on layer 11 therefore blocks
 * spawning even when something on another layer lies behind it.
 */
using UnityEngine;

public class TouchEffect : MonoBehaviour
{
    /// <summary>
    /// メインカメラ
    /// </summary>
    public Camera m_camera;

    /// <summary>
    /// ターゲットが格納されるPanel
    /// </summary>
    public GameObject m_targetPanel;

    /// <summary>
    ///　配置するターゲット
    /// </summary>
    public GameObject m_targetPrefab;
    RaycastHit hit;
    LayerMask mask;

    /// <summary>
    /// 初期化
    /// </summary>
    void Start ()
    {
        // 256 + 2048 + 4096 gives a mask of 6400.
        mask = (1 << 8 | 1 << 11 | 1 << 12);
    }

    void Update ()
    {
        if (!Input.GetMouseButtonDown (0)) {
            return;
        }

        if (BaseSetting.nowScene == BaseSetting.SceneName.GAME_SCENE) {
            // マウスのレイを作る
            Ray worldClick = m_camera.ScreenPointToRay (Input.mousePosition);

            // レイキャストを使ってターゲットに触れれたか調べる
            if (Physics.Raycast (worldClick, out hit, 30.0f, mask)) {
                // Layer 11 is in the mask so that it can catch the ray and stop the spawn.
                if (hit.transform.gameObject.layer != 11) {
                    // 画面上のタッチ位置をワールドに変換する
                    Vector3 touchPos = m_camera.ScreenToWorldPoint (Input.mousePosition);
                    // ワールドの位置をローカルに変換
                    Vector3 localPos = m_targetPanel.transform.InverseTransformPoint (touchPos);

                    // ターゲットを生成
                    GameObject newTarget = Instantiate (m_targetPrefab) as GameObject;
                    // The parent must be set first so that the local values below are relative to
                    // the panel.
                    newTarget.transform.parent = m_targetPanel.transform;
                    // 新しいターゲットの座標を、ターゲットが格納されるPanelの子座標にする
                    newTarget.transform.localPosition = localPos;
                    newTarget.transform.localRotation = Quaternion.identity;
                    // Assigning transform.parent keeps the world scale and changes the local
                    // scale, so the prefab's own local scale is copied back here.
                    newTarget.transform.localScale = m_targetPrefab.transform.localScale;
                }
            }
        }
    }    
}
