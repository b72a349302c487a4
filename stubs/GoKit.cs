// Stand-in for GoKit (Go.to, GoTweenConfig): a tween moves, turns or scales its transform in a straight line
// over the frames that follow, then calls back.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// AbstractGoTween has no members here, unlike GoKit, whose tweens can be paused, rewound,
/// restarted or destroyed; a tween here can only run to its end.
/// </summary>
public class AbstractGoTween { }

public class GoTween : AbstractGoTween
{
	internal Transform target;
	internal float duration, elapsed;
	internal GoTweenConfig config;
	internal readonly List<Action<float>> apply = new List<Action<float>>();
}

public class GoTweenConfig
{
	internal readonly List<Func<Transform, Action<float>>> properties = new List<Func<Transform, Action<float>>>();
	internal Action<AbstractGoTween> completed;

	GoTweenConfig Add(Func<Transform, Vector3> get, Action<Transform, Vector3> set, Vector3 end, bool isRelative)
	{
		properties.Add(t =>
		{
			Vector3 start = get(t);
			Vector3 to = isRelative ? start + end : end;
			return k => set(t, Vector3.Lerp(start, to, k));
		});
		return this;
	}

	public GoTweenConfig position(Vector3 endValue, bool isRelative = false) { return Add(t => t.position, (t, v) => t.position = v, endValue, isRelative); }
	public GoTweenConfig localPosition(Vector3 endValue, bool isRelative = false) { return Add(t => t.localPosition, (t, v) => t.localPosition = v, endValue, isRelative); }
	public GoTweenConfig rotation(Vector3 endValue, bool isRelative = false) { return Add(t => t.eulerAngles, (t, v) => t.eulerAngles = v, endValue, isRelative); }
	public GoTweenConfig scale(Vector3 endValue, bool isRelative = false) { return Add(t => t.localScale, (t, v) => t.localScale = v, endValue, isRelative); }
	public GoTweenConfig onComplete(Action<AbstractGoTween> onComplete) { completed = onComplete; return this; }
}

public static class Go
{
	static readonly List<GoTween> tweens = new List<GoTween>();

	public static GoTween to(Transform target, float duration, GoTweenConfig config)
	{
		var tween = new GoTween { target = target, duration = duration, config = config };
		foreach (var p in config.properties) tween.apply.Add(p(target));
		if (tweens.Count == 0 && !Engine.Tickers.Contains(Tick)) Engine.Tickers.Add(Tick);
		tweens.Add(tween);
		return tween;
	}

	static void Tick()
	{
		foreach (GoTween tween in tweens.ToArray())
		{
			if (!tween.target) { tweens.Remove(tween); continue; }
			tween.elapsed += Time.deltaTime;
			float k = Math.Min(1f, tween.elapsed / tween.duration);
			foreach (var a in tween.apply) a(k);
			if (k < 1f) continue;
			tweens.Remove(tween);
			if (tween.config.completed != null)
			{
				try { tween.config.completed(tween); }
				catch (Exception e) { Engine.LogException(e); }
			}
		}
	}

	internal static void Reset() { tweens.Clear(); }
}
