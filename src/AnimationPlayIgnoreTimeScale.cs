/*
 * Adds an Animation extension coroutine that, when ignoreTimeScale is set, plays a clip by moving
 * its normalized time forward with real elapsed time and sampling it each frame, so it still plays
 * while Time.timeScale is zero. The caller has to run the returned enumerator with StartCoroutine,
 * because nothing in the body runs until the enumerator is advanced. Without the flag, the
 * coroutine calls Animation.Play once and then ends.
 */
using UnityEngine;
using System.Collections;
using System;
public static class AnimationPlayIgnoreTimeScale
{

	
	public static IEnumerator Play(this Animation animation, string clipName, bool ignoreTimeScale, Action onComplete)
	{
		if(ignoreTimeScale){	//ignoreTimeScaleがtrueなら実行 
			//指定したアニメーションクリップを取得
			AnimationState _currState = animation[clipName];
			
			bool isPlaying = true;
			float _progressTime = 0.0f;
			float _timeAtLastFrame = 0.0f;
			float _timeAtCurrentFrame = 0.0f;
			bool _inReversePlaying = false;
			float _deltaTime = 0.0f;
			
			//指定したアニメーションを再生
			animation.Play(clipName);
			//最後のフレームを知るため「現在の時刻」を記録する
			_timeAtLastFrame = Time.realtimeSinceStartup;
			
			while (isPlaying == true ){
				_timeAtCurrentFrame = Time.realtimeSinceStartup;
				// The delta comes from realtimeSinceStartup, which time scale does not affect;
				// frames at 10.00 s and 10.02 s add 0.02 s.
				_deltaTime = _timeAtCurrentFrame - _timeAtLastFrame;
				_timeAtLastFrame = _timeAtCurrentFrame;
				
				_progressTime += _deltaTime;
				// Elapsed time becomes a 0..1 fraction of the clip. With a length of 2 s and 0.5 s
				// elapsed it is 0.25, or 0.75 while PingPong plays in reverse, and Sample applies
				// that pose at once.
				_currState.normalizedTime = _inReversePlaying ? 1.0f - _progressTime / _currState.length : _progressTime / _currState.length;
				animation.Sample ();
				//経過した時間がアニメーションクリップの長さを超えた
				if (_progressTime >= _currState.length){
					//WrapModeに応じてループさせるか終わるか決める
					switch (_currState.wrapMode){
						//デフォルトなら警告して終了
					case WrapMode.Default:
						Debug.LogWarning("A Default Anim Finished. Animation should be played with wrap mode specified.");
						isPlaying = false;
						break;
						//ループ
					case WrapMode.Loop:
						// Loop restarts the count at zero, so the next frame samples from the
						// start of the clip.
						_progressTime = 0.0f;
						break;
						//順方向と逆方向を交互に再生
					case WrapMode.PingPong:
						_progressTime = 0.0f;
						_inReversePlaying = !_inReversePlaying;
						break;
						//最後のフレームで一定
					case WrapMode.ClampForever:
						break;
					default:
						isPlaying = false;
						break;
					} 

				}
				
				yield return new WaitForEndOfFrame();
				
			}
			yield return null;	
			//コールバックがセットされていれば呼ぶ
		if(onComplete != null)
				onComplete();
		}else {
			//「アニメーションが再生終わったら」メソッドを呼ぶように指示していたら
			if(onComplete != null){
				Debug.LogWarning("onComplete will not be called when you set "
				                 +"\"ignoreTimeScale\" to true. Use Unity's animation handler instead!)");
			}
			animation.Play(clipName);
		}
	}
}
