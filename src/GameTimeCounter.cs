/*
 * Shows total play time as hh:mm:ss on this object's TextMesh and keeps it across sessions in
 * PlayerPrefs under the key TimeCounter.
 */
using UnityEngine;

public class GameTimeCounter : MonoBehaviour
{
   /// <summary>
    /// プレイ時間
    /// PlayerPrefsに保存するのでstatic.
    /// </summary>
    /// <value>The timer counter.</value>
    public static float TimerCounter
    {
        get
        {
            // Reads the saved value, which is 0 when nothing has been saved, rather than the
            // running static field.
            return PlayerPrefs.GetFloat("TimeCounter");
        }
        set
        {
            timeCounter = value;
            PlayerPrefs.SetFloat("TimeCounter", timeCounter);
        }
    }
    private static float timeCounter;
    private int hou, min, sec;
    private TextMesh textMesh;

    void Start()
    {
        //こっちの変数にした方が個人的に分かりやすい
        timeCounter = TimerCounter;
        //テキストメッシュコンポーネントを格納
        //言うほどコストかからないけどUpdateで更新するならこっちに入れた方がいいかも
        //でも処理的には一緒だから大して変わらない気もする
        textMesh = gameObject.GetComponent<TextMesh>();
    }
    
    //テキスト表示
    void Update()
    {
        //プレイ時間を更新
        timeCounter += Time.deltaTime;

        // For 3725 s, sec is 3725, min is 62 and hou is 1; after the modulo this becomes 01:02:05.
        // Hours are not wrapped and can exceed two digits.
        sec = Mathf.FloorToInt(timeCounter);
        min = Mathf.FloorToInt(sec / 60);
        hou = Mathf.FloorToInt(min / 60);

        sec %= 60;
        min %= 60;

        //時、分、秒が2桁の時は2桁表示に分、秒が1桁の時は0を足して2桁
        textMesh.text = hou.ToString("D2") + ":" + min.ToString("D2") + ":" + sec.ToString("D2");
    }

    //アプリ終了時に時間を記録しておく
    void OnApplicationQuit()
    {
        TimerCounter = timeCounter;
    }

    //アプリが終了しなくてもポーズとか検出出来るっぽ
    void OnApplicationPause()
    {
        TimerCounter = timeCounter;
    }
}
