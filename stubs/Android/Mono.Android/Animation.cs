// Stand-in for Mono.Android's Android.Animation: animators jump straight to their end and call their listeners on the main thread.
namespace Android.Animation {
	public interface ITimeInterpolator { float GetInterpolation(float input); }
	public abstract class Animator : JObject {
		readonly List<IAnimatorListener> ls = new();
		public virtual long Duration { get; set; }
		public event EventHandler AnimationStart, AnimationEnd;
		public virtual Animator SetDuration(long ms) { Duration = ms; return this; }
		public bool IsRunning { get; private set; }
		public virtual void Start() {
			IsRunning = true;
			foreach (var l in ls.ToArray()) l.OnAnimationStart(this);
			AnimationStart?.Invoke(this, EventArgs.Empty);
			// The end is only posted to the main loop, so Duration is ignored and no frames run;
			// Android animates over the duration and calls update listeners on every frame.
			Dev.Current?.Loop.Post(End);
		}
		protected virtual void Finish() { }
		void End() { if (!IsRunning) return; IsRunning = false; Finish(); foreach (var l in ls.ToArray()) l.OnAnimationEnd(this); AnimationEnd?.Invoke(this, EventArgs.Empty); }
		public interface IAnimatorListener { void OnAnimationStart(Animator a); void OnAnimationEnd(Animator a); void OnAnimationCancel(Animator a); void OnAnimationRepeat(Animator a); }
	}
	public class ValueAnimator : Animator {
		protected float[] Values = new float[0];
		public event EventHandler<AnimatorUpdateEventArgs> Update;
		protected override void Finish() => Update?.Invoke(this, new AnimatorUpdateEventArgs(this));
		public class AnimatorUpdateEventArgs : EventArgs { public AnimatorUpdateEventArgs(ValueAnimator a) { Animation = a; } public ValueAnimator Animation { get; } }
	}
	public class ObjectAnimator : ValueAnimator {
		JObject target; string prop;
		public static ObjectAnimator OfFloat(JObject target, string property, params float[] v) => new ObjectAnimator { target = target, prop = property, Values = v };
		public override Animator SetDuration(long ms) { Duration = ms; return this; }
		protected override void Finish() {
			if (target is Views.View v && Values.Length > 0) {
				var x = Values[^1];
				switch (prop) { case "alpha": v.Alpha = x; break; case "translationX": v.TranslationX = x; break; case "translationY": v.TranslationY = x; break; case "rotation": v.Rotation = x; break; case "scaleX": v.ScaleX = x; break; case "scaleY": v.ScaleY = x; break; }
			}
			base.Finish();
		}
	}
}
