// Stand-in for the Unity engine: WWW, a real HTTP GET on a background task (3 s timeout); failures set error, never throw; a coroutine's frame waits for the answer.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(3) };
		readonly Task<string> task;
		public readonly string url;

		public WWW(string url)
		{
			this.url = url;
			task = Task.Run(() => http.GetStringAsync(url));
		}

		public bool isDone { get { return task.IsCompleted; } }
		// the frame that waits on the request waits for its answer, as real time would pass in the game
		internal bool Finish() { Task.WhenAny(task).Wait(); return isDone; }
		public string text { get { return task.IsCompletedSuccessfully ? task.Result : ""; } }
		public string error { get { return !task.IsCompleted || task.IsCompletedSuccessfully ? null : task.Exception?.InnerException?.Message ?? "canceled"; } }
		public void Dispose() { }
	}
}
