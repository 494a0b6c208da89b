// Part of the plain stand-in for the Unity engine.
using System;

namespace UnityEngine
{
    /// <summary>
    /// A data object outside the scene; Awake runs when it is created.
    /// </summary>
    public class ScriptableObject : Object
    {
        #region Creation
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract)
                return null;
            ScriptableObject o = (ScriptableObject)Activator.CreateInstance(type, true);
            Messages.Invoke(o, "Awake");
            return o;
        }
        #endregion
    }
}
