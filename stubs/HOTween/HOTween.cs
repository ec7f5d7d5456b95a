// Small working replacement of the tweening library. With no frames to play over, a tween reaches
// its end at once: To sets each named property of its target, From leaves the target where it is
// (where that tween ends), and OnComplete is called.
using System;
using System.Collections.Generic;

namespace Holoville.HOTween
{
	public enum EaseType
	{
		EaseOutSine,
		EaseInBack,
	}

	public class TweenParms
	{
		internal readonly Dictionary<string, object> properties = new Dictionary<string, object>();
		internal Action onComplete;

		public TweenParms Prop(string propertyName, object endValue)
		{
			properties[propertyName] = endValue;
			return this;
		}

		public TweenParms Delay(float delay)
		{
			return this;
		}

		public TweenParms Ease(EaseType easeType)
		{
			return this;
		}

		public TweenParms OnComplete(Action function)
		{
			onComplete = function;
			return this;
		}
	}

	public class Tweener
	{
	}

	public class SequenceParms
	{
	}

	/// <summary>Its tweens have reached their ends when they were made, so playing it moves nothing.</summary>
	public class Sequence
	{
		public Sequence(SequenceParms parms)
		{
		}

		public void AppendInterval(float duration)
		{
		}

		public void Append(Tweener tweener)
		{
		}

		public void Play()
		{
		}
	}

	public static class HOTween
	{
		public static Tweener To(object target, float duration, TweenParms parms)
		{
			foreach (KeyValuePair<string, object> property in parms.properties)
			{
				target.GetType().GetProperty(property.Key).SetValue(target, property.Value);
			}
			return Complete(parms);
		}

		public static Tweener From(object target, float duration, TweenParms parms)
		{
			return Complete(parms);
		}

		static Tweener Complete(TweenParms parms)
		{
			if (parms.onComplete != null)
			{
				parms.onComplete();
			}
			return new Tweener();
		}
	}
}
