// Stand-in for DOTween (DG.Tweening): sequences of intervals, callbacks and appended tweens,
// transform and value tweens, loops (Restart and Yoyo), auto-kill, pause, play, restart, kill,
// ChangeEndValue. Not DOTween's code: tweens are linear and advance with the engine's scaled time.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T value);
}

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public enum LoopType { Restart, Yoyo, Incremental }
	public enum LogBehaviour { Default, Verbose, ErrorsOnly }

	public abstract class Tween
	{
		internal float duration;
		internal float position;
		internal int loops = 1;
		internal int completedLoops;
		internal LoopType loopType;
		internal bool autoKill = DOTween.defaultAutoKill;
		internal bool playing = true;
		internal bool killed;
		internal bool complete;
		internal TweenCallback onComplete;

		/// <summary>Applies the tween between two positions of one loop (forward or backward).</summary>
		internal abstract void Render(float from, float to);

		internal void Advance(float dt)
		{
			if (!playing || killed || complete || (dt <= 0 && duration > 0)) return;
			while (true)
			{
				float before = position;
				float step = Math.Min(dt, duration - position);
				position += step;
				dt -= step;
				// Incremental loops replay like Restart here, whereas DOTween would add the
				// start-to-end change on each new loop.
				bool backward = loopType == LoopType.Yoyo && completedLoops % 2 == 1;
				if (backward) Render(duration - before, duration - position);
				else Render(before, position);
				if (position < duration || killed) return;
				completedLoops++;
				if (loops != -1 && completedLoops >= loops)
				{
					complete = true;
					if (onComplete != null) onComplete();
					if (autoKill) killed = true;
					return;
				}
				position = 0;
				if (dt <= 0) return;
			}
		}
	}

	public class Tweener : Tween
	{
		internal Func<object> getter;
		internal Action<object> setter;
		internal Func<object, object, float, object> lerp;
		internal object start, end;

		internal override void Render(float from, float to) { setter(lerp(start, end, duration <= 0 ? 1 : to / duration)); }

		public Tweener ChangeEndValue(object newEndValue, float newDuration = -1, bool snapStartValue = false)
		{
			end = newEndValue;
			if (newDuration > 0) duration = newDuration;
			if (snapStartValue) start = getter();
			position = 0;
			completedLoops = 0;
			complete = false;
			return this;
		}
	}

	public sealed class Sequence : Tween
	{
		internal readonly List<(float at, object item)> items = new List<(float, object)>();

		internal override void Render(float from, float to)
		{
			foreach (var (at, item) in items.ToList())
			{
				if (item is TweenCallback callback)
				{
					bool crossed = to >= from ? (at > from || (from == 0 && at == 0)) && at <= to : at >= to && at < from;
					if (crossed) callback();
				}
				else if (item is Tween tween)
				{
					float lo = Math.Min(from, to), hi = Math.Max(from, to);
					if (hi < at || lo > at + tween.duration) continue;
					float local = Mathf.Clamp(to - at, 0, tween.duration);
					tween.Render(Mathf.Clamp(from - at, 0, tween.duration), local);
					if (to > from && local >= tween.duration && from - at < tween.duration && tween.onComplete != null) tween.onComplete();
				}
				if (killed) return;
			}
		}
	}

	public static class DOTween
	{
		public static bool useSafeMode = true;
		public static bool defaultAutoKill = true;
		static readonly List<Tween> tweens = new List<Tween>();

		/// <summary>
		/// recycleAllByDefault and logBehaviour are ignored and only useSafeMode is stored, whereas
		/// DOTween applies all three.
		/// </summary>
		public static void Init(bool recycleAllByDefault = false, bool useSafeMode = true, LogBehaviour logBehaviour = LogBehaviour.ErrorsOnly)
		{
			DOTween.useSafeMode = useSafeMode;
		}

		public static Sequence Sequence() { return Add(new Sequence()); }

		public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
		{
			return Add(new Tweener
			{
				getter = () => getter(), setter = v => setter((Color)v), start = getter(), end = endValue, duration = duration,
				lerp = (a, b, t) => Color.Lerp((Color)a, (Color)b, t)
			});
		}

		/// <summary>Kills every tween.</summary>
		public static int Clear(bool destroy = false)
		{
			int count = tweens.Count;
			foreach (var t in tweens) t.killed = true;
			tweens.Clear();
			return count;
		}

		internal static T Add<T>(T tween) where T : Tween
		{
			tweens.Add(tween);
			return tween;
		}

		internal static void Remove(Tween tween) { tweens.Remove(tween); }

		internal static Tweener Move(Transform target, bool local, int axis, float endValue, float duration)
		{
			Func<Vector3> get = () => local ? target.localPosition : target.position;
			Action<Vector3> set = v =>
			{
				if (target == null) return;
				var p = get();
				if (axis == 0) p.x = v.x; else p.y = v.y;
				if (local) target.localPosition = p; else target.position = p;
			};
			var end = get();
			if (axis == 0) end.x = endValue; else end.y = endValue;
			return Add(new Tweener
			{
				getter = () => get(), setter = v => set((Vector3)v), start = get(), end = end, duration = duration,
				lerp = (a, b, t) => (Vector3)a + ((Vector3)b - (Vector3)a) * t
			});
		}

		/// <summary>Called by the engine stand-in once a frame with the scaled delta time.</summary>
		internal static void Tick(float deltaTime)
		{
			foreach (var t in tweens.ToList())
			{
				try { t.Advance(deltaTime); }
				catch (Exception e) { World.Errors.Add(e); UnityEngine.Debug.LogError(e.ToString()); t.killed = true; }
				if (t.killed) tweens.Remove(t);
			}
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOMoveY(this Transform target, float endValue, float duration) { return DOTween.Move(target, false, 1, endValue, duration); }
		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration) { return DOTween.Move(target, true, 0, endValue, duration); }
	}

	public static class TweenSettingsExtensions
	{
		public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
		{
			t.loops = loops;
			t.loopType = loopType;
			return t;
		}

		public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
		{
			t.autoKill = autoKillOnCompletion;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}

		public static Sequence Append(this Sequence s, Tween t)
		{
			DOTween.Remove(t);
			s.items.Add((s.duration, t));
			s.duration += t.duration;
			return s;
		}

		public static Sequence AppendInterval(this Sequence s, float interval)
		{
			s.duration += interval;
			return s;
		}

		public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
		{
			s.items.Add((s.duration, callback));
			return s;
		}
	}

	public static class TweenExtensions
	{
		public static bool IsActive(this Tween t) { return !t.killed; }

		/// <summary>
		/// complete is ignored, so the tween stops where it is, whereas DOTween's Kill(true) first
		/// jumps to the end and fires completion.
		/// </summary>
		public static void Kill(this Tween t, bool complete = false)
		{
			t.killed = true;
			DOTween.Remove(t);
		}

		public static T Pause<T>(this T t) where T : Tween
		{
			t.playing = false;
			return t;
		}

		public static T Play<T>(this T t) where T : Tween
		{
			t.playing = true;
			return t;
		}

		/// <summary>
		/// includeDelay is ignored; this stub has no delays to skip.
		/// </summary>
		public static void Restart(this Tween t, bool includeDelay = true)
		{
			t.position = 0;
			t.completedLoops = 0;
			t.complete = false;
			t.playing = true;
		}
	}
}
