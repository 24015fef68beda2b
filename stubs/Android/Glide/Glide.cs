// Stand-in for Bumptech.Glide: Glide.With(x).Load(url or resource).Into(imageView) records what was asked on the ImageView; nothing is downloaded.
using Android.Graphics.Drawables;
using Bumptech.Glide.Load;
using Bumptech.Glide.Load.Engine;
using Bumptech.Glide.Request;
using Bumptech.Glide.Request.Target;
namespace Bumptech.Glide {
	/// <summary>
	/// Unlike Glide, nothing is fetched or loaded in this stub.
	/// </summary>
	public class Glide : JObject {
		public static RequestManager With(Context c) => new RequestManager();
		public static RequestManager With(View v) => new RequestManager();
		public static RequestManager With(AndroidX.Fragment.App.Fragment f) => new RequestManager();
		public static RequestManager With(AndroidX.Fragment.App.FragmentActivity a) => new RequestManager();
		public static RequestManager With(Android.App.Activity a) => new RequestManager();
	}
	public class RequestManager : JObject {
		public RequestBuilder Load(string url) => new RequestBuilder(url);
		public RequestBuilder Load(int resId) => new RequestBuilder(Dev.Current?.Res.Name("Drawable", resId) ?? Dev.Current?.Res.Name("Mipmap", resId) ?? resId.ToString());
		public RequestBuilder Load(Android.Net.Uri u) => new RequestBuilder(u?.ToString());
		public RequestBuilder Load(JObject o) => new RequestBuilder(o?.ToString());
		public RequestBuilder Load(Drawable d) => new RequestBuilder(d?.ToString());
		public RequestBuilder Load(Android.Graphics.Bitmap b) => new RequestBuilder("bitmap");
		public void Clear(View v) { if (v is ImageView i) i.Image = null; }
	}
	public class RequestBuilder : JObject {
		string model; IRequestListener listener;
		internal RequestBuilder(string m) { model = m; }
		/// <summary>
		/// Ignored here, though Glide crops the loaded image to a circle.
		/// </summary>
		public RequestBuilder CircleCrop() => this;
		public RequestBuilder Placeholder(int res) => this;
		public RequestBuilder Placeholder(Drawable d) => this;
		public RequestBuilder Listener(IRequestListener l) { listener = l; return this; }
		/// <summary>
		/// Glide loads asynchronously and can fail. This stub sets the view's Image at once and
		/// posts success for any non-empty model. It also ignores the listener's return value,
		/// which in Glide can keep the target from updating.
		/// </summary>
		public ITarget Into(ImageView v) {
			var t = new ImageViewTarget(v);
			v.Image = model;
			Dev.Current?.Record("glide", model ?? "(null)");
			if (listener != null) {
				var l = listener; var m = model;
				Dev.Current?.Loop.Post(() => {
					if (string.IsNullOrEmpty(m)) l.OnLoadFailed(new GlideException("null model"), null, t, true);
					else l.OnResourceReady(new Drawable { Name = m }, new Java.Lang.String(m), t, DataSource.Remote, true);
				});
			}
			return t;
		}
	}
}
namespace Bumptech.Glide.Request {
	public interface IRequestListener {
		bool OnLoadFailed(GlideException p0, JObject p1, ITarget p2, bool p3);
		bool OnResourceReady(JObject p0, JObject p1, ITarget p2, DataSource p3, bool p4);
	}
}
namespace Bumptech.Glide.Request.Target {
	public interface ITarget { }
	public class ImageViewTarget : JObject, ITarget { public ImageViewTarget(ImageView v) { View = v; } public ImageView View { get; } }
}
namespace Bumptech.Glide.Request.Transition { public interface ITransition { } }
namespace Bumptech.Glide.Load {
	public sealed class DataSource : JObject { public static readonly DataSource Remote = new(); }
}
namespace Bumptech.Glide.Load.Engine {
	public class GlideException : Java.Lang.Exception { public GlideException(string m) : base(m) { } public void LogRootCauses(string tag) { } }
}
namespace Bumptech.Glide.Load.Resource.Bitmap { }
namespace Com.Bumptech.Glide { public static class GlideAlias { } }
