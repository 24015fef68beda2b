// Stand-in for Android's main thread (Looper/MessageQueue): one queue owned by the host, run on the host's thread until idle.
using System.Diagnostics;
using System.Threading;
namespace Android.Host {
	public sealed class MainLoop {
		readonly object gate = new object();
		readonly List<(long due, long seq, Action act, object token)> queue = new List<(long, long, Action, object)>();
		long seq, now;
		int ops, http;
		Thread thread;
		readonly Context ctx;
		readonly Device device;
		internal MainLoop(Device d) { device = d; ctx = new Context(this); thread = Thread.CurrentThread; HttpWatch.Start(); }
		public SynchronizationContext SyncContext => ctx;
		public bool IsMainThread => Thread.CurrentThread == thread;
		public long Now => Interlocked.Read(ref now);
		public void Post(Action a, long delayMs = 0, object token = null) {
			lock (gate) { queue.Add((now + Math.Max(0, delayMs), seq++, a, token)); Monitor.PulseAll(gate); }
		}
		public void Remove(object token) { lock (gate) queue.RemoveAll(q => token == null || Equals(q.token, token)); }
		// Runs now when on the main thread, else posts.
		public void Run(Action a) { if (IsMainThread) Invoke(a); else Post(a); }
		internal void Invoke(Action a) {
			try { a(); }
			catch (Exception e) { device.Crash(e); }
		}
		// Runs the queue until nothing is due, no async void work is pending and no HTTP request is in flight,
		// waiting at most timeoutMs of real time. Delayed posts due within horizonMs of the loop's clock run too.
		public void RunUntilIdle(int timeoutMs = 10000, int horizonMs = 5000) {
			var prev = SynchronizationContext.Current;
			thread = Thread.CurrentThread;
			SynchronizationContext.SetSynchronizationContext(ctx);
			try {
				var sw = Stopwatch.StartNew();
				long horizon = now + horizonMs;
				int quiet = 0;
				while (true) {
					Action next = null;
					lock (gate) {
						int best = -1;
						for (int i = 0; i < queue.Count; i++)
							if (queue[i].due <= now && (best < 0 || queue[i].seq < queue[best].seq)) best = i;
						if (best >= 0) { next = queue[best].act; queue.RemoveAt(best); }
					}
					if (next != null) { Invoke(next); quiet = 0; continue; }
					bool busy = Volatile.Read(ref ops) > 0 || HttpWatch.InFlight > 0 || ThreadPool.PendingWorkItemCount > 0;
					if (sw.ElapsedMilliseconds > timeoutMs) break;
					bool woke;
					lock (gate) woke = queue.Exists(q => q.due <= now) || Monitor.Wait(gate, busy ? 20 : 15);
					if (woke) { quiet = 0; continue; }
					if (busy) continue;
					if (++quiet < 12) continue; // background work (Task.Run) that has yet to start a request
					lock (gate) {
						long due = long.MaxValue;
						foreach (var q in queue) due = Math.Min(due, q.due);
						if (due <= horizon) { now = due; quiet = 0; continue; }
					}
					break;
				}
			}
			finally { SynchronizationContext.SetSynchronizationContext(prev); }
		}
		sealed class Context : SynchronizationContext {
			readonly MainLoop loop;
			public Context(MainLoop l) { loop = l; }
			public override void Post(SendOrPostCallback d, object state) => loop.Post(() => d(state));
			public override void Send(SendOrPostCallback d, object state) {
				if (loop.IsMainThread) { d(state); return; }
				using var done = new ManualResetEventSlim();
				loop.Post(() => { try { d(state); } finally { done.Set(); } });
				done.Wait(10000);
			}
			public override void OperationStarted() => Interlocked.Increment(ref loop.ops);
			public override void OperationCompleted() { Interlocked.Decrement(ref loop.ops); lock (loop.gate) Monitor.PulseAll(loop.gate); }
			public override SynchronizationContext CreateCopy() => this;
		}
	}
	// Counts HTTP requests in flight (HttpClient, and so HttpWebRequest and RestSharp) through the runtime's diagnostic events.
	static class HttpWatch {
		static int started, inFlight;
		public static int InFlight => Volatile.Read(ref inFlight);
		public static void Start() {
			if (Interlocked.Exchange(ref started, 1) == 1) return;
			DiagnosticListener.AllListeners.Subscribe(new Obs<DiagnosticListener>(l => {
				if (l.Name == "HttpHandlerDiagnosticListener")
					l.Subscribe(new Obs<KeyValuePair<string, object>>(kv => {
						if (kv.Key.EndsWith("HttpRequestOut.Start")) Interlocked.Increment(ref inFlight);
						else if (kv.Key.EndsWith("HttpRequestOut.Stop")) Interlocked.Decrement(ref inFlight);
					}), (name, a, b) => name.StartsWith("System.Net.Http.HttpRequestOut"));
			}));
		}
		sealed class Obs<T> : IObserver<T> {
			readonly Action<T> on; public Obs(Action<T> a) { on = a; }
			public void OnNext(T v) => on(v); public void OnError(Exception e) { } public void OnCompleted() { }
		}
	}
}
