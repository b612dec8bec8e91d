/*
 * Base for game modules, with a one-time Init, empty lifecycle hooks to override, and a keyed
 * cache of audio clips played through PlayAudioManager.
 */
using UnityEngine;
using System.Collections.Generic;
using ScriptProject.Car;
using LitEngine;
using LitEngine.ScriptInterface;
using ScriptProject.Config;
using ScriptProject.AI;

namespace ScriptProject.Module
{
	public class BaseModule : BaseObject
	{
		protected bool initModule = false;
		protected Dictionary<string, AudioClip> mAudiosDic = new Dictionary<string, AudioClip>();

		public BaseModule ()
		{
		}

		public virtual bool Init()
		{
			if (initModule)
			{
				return false;
			}

			initModule = true;

			return true;
		}

		public virtual void Rest()
		{

		}

		public virtual void End()
		{

		}

		public virtual void Start()
		{

		}

		public override void Dispose ()
		{
			mAudiosDic.Clear();
			base.Dispose ();
		}

		public virtual void AddSound(string _key, string _resname)
		{
			// The first clip stored under a key is kept; later calls with the same key load
			// nothing.
			if (mAudiosDic.ContainsKey(_key))
			{
				return;
			}

			// Loaded synchronously through LoadAsset, so the name is recorded and released when
			// the module is disposed. A failed load adds nothing.
			AudioClip clip = (AudioClip)LoadAsset(_resname);
			if (clip == null)
			{
				return;
			}

			mAudiosDic.Add(_key, clip);
		}

		public virtual void PlaySound(string _key, bool _loop)
		{
			if (!mAudiosDic.ContainsKey(_key))
			{
				return;
			}

			// Looping sounds go through PlayMusic and all others through PlaySound; unknown keys
			// do nothing.
			if (_loop)
			{
				PlayAudioManager.PlayMusic(mAudiosDic[_key]);
			}
			else
			{
				PlayAudioManager.PlaySound(mAudiosDic[_key]);
			}
		}
	}
}
