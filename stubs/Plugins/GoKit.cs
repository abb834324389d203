// Replacement for GoKit: tweens, chains and flows advanced every frame, their configs, the
// localEularAnglesTo extension (GoKit's own spelling) and the demo base BaseDemoGUI.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum LoopType { RestartFromBeginning, PingPong }
/// <summary>
/// Only two easing curves exist here, linear and quadratic-in; GoKit itself offers many more ease
/// types.
/// </summary>
public enum EaseType { Linear, QuadIn }
public enum MaterialColorType { Color }

public class Go : MonoBehaviour
{
	static Go instance;
	static List<AbstractTween> tweens = new List<AbstractTween>();

	internal static void addTween(AbstractTween tween)
	{
		if (!instance)
		{
			tweens.Clear();
			instance = new GameObject("GoKit").AddComponent<Go>();
		}
		if (!tweens.Contains(tween)) tweens.Add(tween);
	}

	public static Tween to(object target, float duration, TweenConfig config)
	{
		var tween = new Tween(target, duration, config);
		tween.play();
		return tween;
	}

	public static void killAllTweensWithTarget(object target)
	{
		if (target != null) tweens.RemoveAll(t => t.hasTarget(target));
	}

	/// <summary>
	/// Every tween advances here only in Update by Time.deltaTime; GoKit itself can also drive
	/// tweens from LateUpdate, FixedUpdate or a time-scale-independent update.
	/// </summary>
	void Update()
	{
		foreach (AbstractTween t in tweens.ToArray())
			if (t.isRunning && t.advance(Time.deltaTime)) tweens.Remove(t);
	}
}

public abstract class AbstractTween
{
	protected float duration;
	int iterations = 1;
	LoopType loopType;
	float elapsed;
	bool completed;
	Action<AbstractTween> onComplete;
	internal bool isRunning;

	internal float totalDuration { get { return iterations < 0 ? float.PositiveInfinity : duration * iterations; } }

	public AbstractTween setIterations(int iterations, LoopType loopType = LoopType.RestartFromBeginning)
	{
		this.iterations = iterations;
		this.loopType = loopType;
		return this;
	}
	public AbstractTween setOnCompleteHandler(Action<AbstractTween> onComplete)
	{
		this.onComplete = onComplete;
		return this;
	}
	public void play()
	{
		isRunning = true;
		Go.addTween(this);
	}
	public void pause() { isRunning = false; }

	internal bool advance(float dt)
	{
		elapsed += dt;
		seek(Math.Min(elapsed, totalDuration));
		return elapsed >= totalDuration;
	}

	// Applies the tween at a time from its start; its handler runs once on reaching the end.
	internal void seek(float time)
	{
		int iteration = duration > 0 ? Math.Min((int)(time / duration), iterations < 0 ? int.MaxValue : iterations - 1) : 0;
		float local = Math.Min(time - iteration * duration, duration);
		apply(loopType == LoopType.PingPong && iteration % 2 == 1 ? duration - local : local);
		if (time < totalDuration) completed = false;
		else if (!completed)
		{
			completed = true;
			if (onComplete != null) onComplete(this);
		}
	}

	protected abstract void apply(float time);
	internal abstract bool hasTarget(object target);
}

public class Tween : AbstractTween
{
	object target;
	TweenConfig config;
	List<Action<float>> setters;

	public Tween(object target, float duration, TweenConfig config, Action<AbstractTween> onComplete = null)
	{
		this.target = target;
		this.duration = duration;
		this.config = config;
		setIterations(config.iterations, config.loopType);
		setOnCompleteHandler(onComplete);
	}

	protected override void apply(float time)
	{
		// Only a Transform target gets values set here, through the properties listed in
		// TweenConfig; GoKit itself tweens named properties of any object by reflection.
		var t = target as Transform;
		if (target is UnityEngine.Object && !t) return;
		if (setters == null) setters = config.properties.Select(p => p(t)).ToList();
		float f = duration > 0 ? time / duration : 1;
		if (config.easeType == EaseType.QuadIn) f *= f;
		foreach (Action<float> set in setters) set(f);
	}

	internal override bool hasTarget(object target) { return this.target == target; }
}

// Items run from their start times; a chain starts each where the one before ends.
public abstract class TweenCollection : AbstractTween
{
	List<KeyValuePair<float, AbstractTween>> items = new List<KeyValuePair<float, AbstractTween>>();

	protected void add(float start, AbstractTween tween)
	{
		items.Add(new KeyValuePair<float, AbstractTween>(start, tween));
		duration = Math.Max(duration, start + tween.totalDuration);
	}
	protected override void apply(float time)
	{
		foreach (var item in items)
			if (item.Key <= time) item.Value.seek(Math.Min(time - item.Key, item.Value.totalDuration));
	}
	internal override bool hasTarget(object target) { return items.Any(i => i.Value.hasTarget(target)); }
}

public class TweenChain : TweenCollection
{
	public TweenChain append(AbstractTween tween)
	{
		add(duration, tween);
		return this;
	}
	public TweenChain appendDelay(float delay)
	{
		return append(new Tween(null, delay, new TweenConfig()));
	}
}

public class TweenFlow : TweenCollection
{
	public TweenFlow insert(float startTime, AbstractTween tween)
	{
		add(startTime, tween);
		return this;
	}
}

public class TweenConfig
{
	// Each property reads its start value when the tween first runs and returns its setter.
	internal List<Func<Transform, Action<float>>> properties = new List<Func<Transform, Action<float>>>();
	internal int iterations = 1;
	internal LoopType loopType;
	internal EaseType easeType;

	TweenConfig vector(Func<Transform, Vector3> get, Action<Transform, Vector3> set, Vector3 end, bool isRelative)
	{
		properties.Add(t =>
		{
			Vector3 from = get(t), to = isRelative ? from + end : end;
			return f => set(t, Vector3.LerpUnclamped(from, to, f));
		});
		return this;
	}

	public TweenConfig position(Vector3 end, bool isRelative = false) { return vector(t => t.position, (t, v) => t.position = v, end, isRelative); }
	public TweenConfig localPosition(Vector3 end, bool isRelative = false) { return vector(t => t.localPosition, (t, v) => t.localPosition = v, end, isRelative); }
	public TweenConfig scale(Vector3 end, bool isRelative = false) { return vector(t => t.localScale, (t, v) => t.localScale = v, end, isRelative); }
	public TweenConfig eulerAngles(Vector3 end, bool isRelative = false) { return vector(t => t.eulerAngles, (t, v) => t.eulerAngles = v, end, isRelative); }
	public TweenConfig localEulerAngles(Vector3 end, bool isRelative = false) { return vector(t => t.localEulerAngles, (t, v) => t.localEulerAngles = v, end, isRelative); }
	public TweenConfig localRotation(Vector3 endEulers, bool isRelative = false) { return localEulerAngles(endEulers, isRelative); }

	public TweenConfig materialColor(Color end, MaterialColorType colorType = MaterialColorType.Color, bool isRelative = false)
	{
		properties.Add(t =>
		{
			Material m = t.renderer.material;
			Color from = m.color, to = isRelative ? new Color(from.r + end.r, from.g + end.g, from.b + end.b, from.a + end.a) : end;
			return f => m.color = Color.Lerp(from, to, f);
		});
		return this;
	}

	public TweenConfig setIterations(int iterations, LoopType loopType = LoopType.RestartFromBeginning)
	{
		this.iterations = iterations;
		this.loopType = loopType;
		return this;
	}
	public TweenConfig setEaseType(EaseType easeType)
	{
		this.easeType = easeType;
		return this;
	}
}

public static class GoKitTweenExtensions
{
	public static Tween localEularAnglesTo(this Transform self, float duration, Vector3 endValue, bool isRelative = false)
	{
		return Go.to(self, duration, new TweenConfig().localEulerAngles(endValue, isRelative));
	}
}

// Base of the tween demos: Play and Pause buttons for _tween.
public class BaseDemoGUI : MonoBehaviour
{
	protected AbstractTween _tween;

	void OnGUI()
	{
		if (GUI.Button(new Rect(10, 10, 80, 30), "Play")) _tween.play();
		if (GUI.Button(new Rect(10, 50, 80, 30), "Pause")) _tween.pause();
	}
}
