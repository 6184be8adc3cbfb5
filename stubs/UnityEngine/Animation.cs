// Stand-in for Unity's Animation and Animator. Clips have length 0, so a clip starts and ends at
// once; the Animator is a blank controller whose every transition ends at once.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationClip : Object { }

	[Serializable] // so that an instantiated copy gets its own states
	public class AnimationState
	{
		public string name;
		public float length => 0f;
		public float speed = 1f, normalizedTime;
		public WrapMode wrapMode;
		public int layer;
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public List<string> played = new List<string>(); // names passed to Play/Blend, for tests
		List<AnimationState> states = new List<AnimationState>();

		public AnimationState this[string name]
		{
			get
			{
				var s = states.Find(x => x.name == name);
				if (s == null) states.Add(s = new AnimationState { name = name });
				return s;
			}
		}
		public bool isPlaying => false;
		public bool Play() { played.Add(clip != null ? clip.name : ""); return true; }
		public bool Play(string name) { played.Add(name); return true; }
		public void Blend(string name) { played.Add(name); }
		public void Stop() { }
		public void Sample() { }
	}

	public struct AnimatorStateInfo
	{
		// Every transition has ended, so whatever state is asked about is the current one.
		public bool IsName(string name) => true;
	}

	public class Animator : Behaviour
	{
		public float speed = 1f;
		public List<string> triggers = new List<string>(); // names passed to SetTrigger, for tests
		public void SetTrigger(string name) { triggers.Add(name); }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo();
	}
}
