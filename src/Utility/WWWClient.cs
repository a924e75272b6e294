/*
 * One web request run as a coroutine on its owner: OnDone on success, OnFail on an error and
 * OnDisposed when Timeout seconds pass first.
 */
using System;
using System.Collections;
using UnityEngine;

namespace JALRERA.Utility
{
	public class WWWClient
	{
		readonly MonoBehaviour _owner;
		readonly string _url;

		public float Timeout = 60f;
		public Action<WWW> OnDone;
		public Action<WWW> OnFail;
		public Action OnDisposed;

		public WWWClient(MonoBehaviour owner, string url)
		{
			_owner = owner;
			_url = url;
		}

		public void Request() { _owner.StartCoroutine(Requesting()); }

		IEnumerator Requesting()
		{
			var www = new WWW(_url);
			float limit = Time.time + Timeout;
			while (!www.isDone)
			{
				if (Time.time > limit)
				{
					www.Dispose();
					if (OnDisposed != null) OnDisposed();
					yield break;
				}
				yield return null;
			}
			if (!string.IsNullOrEmpty(www.error))
			{
				if (OnFail != null) OnFail(www);
			}
			else if (OnDone != null) OnDone(www);
		}
	}
}
