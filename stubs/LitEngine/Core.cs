// Stand-in for LitEngine (script core, coroutine hosts, audio): only what the game's code calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;
using LitEngine.UpdateSpace;

namespace LitEngine
{
    public enum UseScriptType { System, CSharp }

    public static class GameCore
    {
        static Assembly sScripts;
        public static CodeTool CodeTool { get; } = new CodeTool();

        public static void InitGameCore(UseScriptType _type, string _appname)
        {
            sScripts = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == _appname) ?? Assembly.Load(_appname);
            _ = LoaderManager.ResPath; // runs LoaderManager's static constructor, which serves Resources.Load
        }

        public static object GetScriptObject(string _classname) => CreateScript(_classname);

        /// <summary>Type by full name: the script assembly first, then every loaded assembly.</summary>
        internal static Type FindType(string _name)
        {
            return sScripts?.GetType(_name) ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(_name)).FirstOrDefault(t => t != null);
        }

        internal static object CreateScript(string _classname, params object[] _args)
        {
            Type t = FindType(_classname) ?? throw new TypeLoadException("LitEngine: script class not found: " + _classname);
            return Activator.CreateInstance(t, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, _args, null);
        }

        static readonly Dictionary<(Type, string, int), MethodInfo> sMethods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>Instance method by name and parameter count, private ones and base classes included; null when absent.</summary>
        internal static MethodInfo FindMethod(Type _type, string _name, int _argc)
        {
            if (sMethods.TryGetValue((_type, _name, _argc), out MethodInfo m)) return m;
            for (Type c = _type; c != null && m == null; c = c.BaseType)
                m = c.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == _name && x.GetParameters().Length == _argc);
            return sMethods[(_type, _name, _argc)] = m;
        }

        /// <summary>Calls a method by name, converting arguments to its parameter types; false when there is no such method.</summary>
        internal static bool Call(object _target, string _name, object[] _args)
        {
            MethodInfo m = _target == null ? null : FindMethod(_target.GetType(), _name, _args.Length);
            if (m == null) return false;
            ParameterInfo[] ps = m.GetParameters();
            for (int i = 0; i < ps.Length; i++)
                if (_args[i] != null && !ps[i].ParameterType.IsInstanceOfType(_args[i]))
                    _args[i] = Convert.ChangeType(_args[i], ps[i].ParameterType, CultureInfo.InvariantCulture);
            try { m.Invoke(_target, _args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            return true;
        }
    }

    public class CodeTool
    {
        public UpdateBase GetUpdateObjectAction(string _function, string _classname, object _target)
        {
            MethodInfo m = GameCore.FindMethod(GameCore.FindType(_classname) ?? _target.GetType(), _function, 0);
            return new UpdateObject(_classname + "." + _function, (Action)Delegate.CreateDelegate(typeof(Action), _target, m));
        }
    }

    /// <summary>Coroutine host of one plain object (a hidden GameObject kept across scenes).</summary>
    public class CorotineObject : MonoBehaviour { }

    public static class CorotineManager
    {
        static readonly Dictionary<object, CorotineObject> sHosts = new Dictionary<object, CorotineObject>();

        public static CorotineObject GetCorotineObjectForTarget(object _target)
        {
            if (sHosts.TryGetValue(_target, out CorotineObject h) && h != null) return h;
            GameObject go = new GameObject("Corotine-" + _target.GetType().Name);
            UnityEngine.Object.DontDestroyOnLoad(go);
            return sHosts[_target] = go.AddComponent<CorotineObject>();
        }

        public static void RemoveCorotineObjectByTarget(object _target)
        {
            if (sHosts.TryGetValue(_target, out CorotineObject h) && h != null) UnityEngine.Object.Destroy(h.gameObject);
            sHosts.Remove(_target);
        }
    }

    public static class PlayAudioManager
    {
        static AudioSource sMusic, sSound;
        static float sVolume = 1f;

        /// <summary>The looping music source (read by the host to show what plays).</summary>
        public static AudioSource MusicSource { get { Sources(); return sMusic; } }

        static void Sources()
        {
            if (sMusic != null) return;
            GameObject go = new GameObject("PlayAudioManager");
            UnityEngine.Object.DontDestroyOnLoad(go);
            sMusic = go.AddComponent<AudioSource>();
            sMusic.loop = true;
            sSound = go.AddComponent<AudioSource>();
            sMusic.volume = sSound.volume = sVolume;
        }

        public static float Volume
        {
            get { return sVolume; }
            set { Sources(); sVolume = sMusic.volume = sSound.volume = value; }
        }

        public static UnityEngine.Audio.AudioMixerGroup BackMusicMixer { set { Sources(); sMusic.outputAudioMixerGroup = value; } }
        public static UnityEngine.Audio.AudioMixerGroup SoundMixer { set { Sources(); sSound.outputAudioMixerGroup = value; } }

        public static void PlayMusic(AudioClip _clip)
        {
            Sources();
            sMusic.Stop();
            sMusic.clip = _clip;
            sMusic.Play();
        }

        public static void PlaySound(AudioClip _clip)
        {
            Sources();
            sSound.clip = _clip;
            sSound.Play();
        }
    }
}
