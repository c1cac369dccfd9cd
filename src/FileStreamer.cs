/*
 * Runs one WWW download at a time and reports the result to a DoneStreaming callback. Every entry
 * point builds a URL and calls Stream, which starts the WWW and adds a per-frame action that polls
 * it until it is done or has an error. OnDoneStreaming then gives the WWW to the callback and may
 * dispose it. A failed first attempt from StreamFile off the web player is retried once under a
 * Resources folder. IsStreaming only checks whether a callback is held, so clearing the callback
 * also ends the polling action.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;

public class FileStreamer {
	/// <summary>
	/// This is kept so the Resources fallback can rebuild the path after a failure.
	/// </summary>
	private string fileNameWithExtension = string.Empty;
	public bool ShouldDisposeWWW { get; set; }
	/// <summary>
	/// When false, a failure triggers one retry; when true, the failure goes straight to the
	/// callback.
	/// </summary>
	private bool finalStream = false;

	private WWW www;
	private DoneStreaming callback;

	public bool IsStreaming {
		get {
			return this.callback != null;
		}
	}

	/// <summary>
	/// This reads the current WWW directly, so it needs a stream that has been started and not
	/// stopped or disposed.
	/// </summary>
	public float Progress {
		get {
			return this.www.progress;
		}
	}

	public delegate void DoneStreaming( FileStreamer streamer, bool success, WWW streamingResult, string url );

	#region Connect Methods

	/// <summary>
	/// Streams the file.
	/// </summary>
	/// <param name="fileNameWithExtension">File name with extension.</param>
	public void StreamFile( string fileNameWithExtension, DoneStreaming callback, bool fromCache = false, int version = 0 ) {
		this.fileNameWithExtension = fileNameWithExtension;
		// On the web player the first attempt is final. Elsewhere a failure falls back to the
		// Resources folder.
		this.finalStream = Application.isWebPlayer;
		string url = IPhoneUtils.GetDeviceDocumentPath();
		if(this.finalStream) {
			// EscapeURL turns spaces into '+' and slashes into "%2f". The replacements restore
			// "%20" and '/', so "a b/c.txt" becomes "a%20b/c.txt".
			url = IPhoneUtils.GetDeviceDocumentPath() + WWW.EscapeURL(fileNameWithExtension).Replace("+","%20").Replace("%2f", "/");
		} else {
			url = "file://" + (IPhoneUtils.GetDeviceDocumentPath() + fileNameWithExtension).Replace(" ", "%20");
		}
		Stream(url, ShouldDisposeWWW, callback, fromCache, version);
	}

	public void StreamFileByURL( string url, DoneStreaming callback, bool fromCache=false, int version = 0) {
		string host = url;
		if( url.Contains( "://" ) )
			host = url.Substring( 0, url.IndexOf( "://" ) + 3 ) + url.SubstringAfter( "://" ).SubstringBefore( '/' );
		else
			host = host.SubstringBefore( '/' );
		string path = url.SubstringAfter( host );

		StreamFileByURL (host, path, callback, fromCache, version);
	}

	public void StreamFileByURL( string host, string path, DoneStreaming callback, bool fromCache = false, int version = 0 ) {
		// URL streams are always final, so they get no Resources fallback.
		this.finalStream = true;
		string pathAsString = Encoding.ASCII.GetString(Encoding.UTF8.GetBytes(path));

        if(Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor) {
            if(host.StartsWith("http://")) {
                host = host.Substring(7);
            }
        } else {
            if(!host.Contains("://")) {
                host = "http://" + host;
            }
        }

        Stream(host + WWW.EscapeURL(pathAsString).Replace("+","%20").Replace("%2f", "/"), this.ShouldDisposeWWW, callback, fromCache, version);
	}

	public void StreamLocalFileByURL(string url, DoneStreaming callback) {
		this.finalStream = true;
		Stream("file://" + url.Replace (" ", "%20"), this.ShouldDisposeWWW, callback);
	}

	#endregion

	private void Stream(string url, bool shouldDisposeWWW, DoneStreaming callback, bool fromCache = false, int version = 0) {
		// Storing the callback is what marks the streamer as streaming for the poller and for
		// StopStreaming.
		this.callback = callback;
		this.www = (fromCache) ? WWW.LoadFromCacheOrDownload( url, version ) : new WWW( url );

		UpdateAction.AddAction(() => {
			// Once StopStreaming or OnDoneStreaming has cleared the callback, the poller returns
			// false, the same as after it reports a result.
			if(!this.IsStreaming) return false;

			if(this.www.isDone || this.www.error != null) {
				// Success needs both no error and a finished download.
				bool success = this.www.error == null && this.www.isDone;
				if(!success) {
					Debug.LogWarning((this.www.error != null ? "WWW error: " + this.www.error : "WWW error: Retry failed") + " URL: [" + url+"]");
				}
				OnDoneStreaming(success, shouldDisposeWWW);
				return false;
			}
			return true;
		});
	}

	public void StopStreaming() {
		if(this.IsStreaming) {
			if(this.www != null) { this.www.Dispose(); this.www = null; }
			this.callback = null;
			this.fileNameWithExtension = string.Empty;
		}
	}

	private void OnDoneStreaming(bool success, bool shouldDisposeWWW) {
		if(success) {
			// The callback and WWW are moved into locals and the field is cleared before the call.
			// This lets the callback start a new stream on this streamer. The later dispose only
			// nulls this.www if the callback did not replace it.
			DoneStreaming callback = this.callback;
			this.callback = null;

			WWW doneWWW = this.www;
			this.fileNameWithExtension = string.Empty;
			callback( this, success, doneWWW, doneWWW.url );

			if(shouldDisposeWWW) {
				doneWWW.Dispose();
				if(this.www == doneWWW) this.www = null;
			}

		}
		else {
			string url = string.Empty;
			if(this.www != null)
			{
				url = this.www.url;
				this.www.Dispose();
				this.www = null;
			}

			if(this.finalStream)
			{
				DoneStreaming doneCallback = this.callback;
				this.callback = null;
				this.fileNameWithExtension = string.Empty;
				doneCallback( this, success, this.www, url );
			}
			else
			{
				// Setting finalStream before retrying limits the fallback to one attempt. The
				// retry reuses the still-held callback and does not use the cache.
				this.finalStream = true;
				this.Stream("file://" + (IPhoneUtils.GetDeviceDocumentPath() + "Resources/" + this.fileNameWithExtension).Replace(" ", "%20"), shouldDisposeWWW, callback);
			}
		}
	}
}
