/*
 * Base of the resident managers: one object per type, found once in the loaded objects and kept.
 */
using UnityEngine;

namespace JALRERA
{
	public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
	{
		static T _instance;

		public static T Instance {
			get {
				if (_instance == null) {
					_instance = (T)FindObjectOfType (typeof(T));
				}
				return _instance;
			}
		}

		protected static T instance { get { return Instance; } }
	}
}
